/*
 * Builds image copies of a business licence and of an organization code certificate from data read
 * through one of three certificate providers. Each public method gets an XML string for the chosen
 * provider, parses it with ReadXML into a data object, and keeps that object in a static field. It
 * then draws the data onto a clone of a shared template through ImageCopy_COM. For the licence,
 * the AuthDate is written out in Chinese numerals by DateConvert and cut into year, month and day;
 * for the code certificate, a Code39 barcode and up to three consecutive years after the BZRQ
 * year, counted by getNianJian, are drawn. When no data comes back, a message box is shown and
 * null is returned.
 */
using System;
using System.Drawing;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.CommonClass.barcode;
using NORVOBEXCom.GDCA;
using NORVOBEXCom.ImageCopy;
using NORVOBEXCom.NETCA;
using NORVOBEXCom.SZCA;
using ValviRa.Windows.DataClass.DataAttributeClass;
using GetNetcaCerts = ValviRa.Windows.COM.NETCA.GetNetcaCerts;

namespace NORVOBEXCom
{
    #region Get Data

    class GetData
    {    
        /// <summary>
        /// Templates are loaded once per process and shared by every call; each copy is drawn on
        /// a clone of its template. The three annual-inspection stamps all use the one nianjian image.
        /// </summary>
        private static System.Drawing.Image _nianjianImage = AssemblyHelper.GetImage("img.nianjianImg.nianjian.png");
        private static System.Drawing.Image _norvobexCodeImage = AssemblyHelper.GetImage("img.norvobexCopyImg.norvobexCode.jpg");
        private static System.Drawing.Image _feifarenImage = AssemblyHelper.GetImage("img.licCopyImg.feifaren.jpg");
        private static System.Drawing.Image _fenzhijigouImage = AssemblyHelper.GetImage("img.licCopyImg.fenzhijigou.jpg");
        private static System.Drawing.Image _getigongshangImage = AssemblyHelper.GetImage("img.licCopyImg.getigongshang.jpg");
        private static System.Drawing.Image _farenImage = AssemblyHelper.GetImage("img.licCopyImg.qiyefaren.jpg");
        /// <summary>
        /// Both data fields are overwritten by every call to the matching public method and are
        /// shared by all callers in the process.
        /// </summary>
        private static licenseData licdata = new licenseData();
        private static NORVOBEXCopyData codedata = new NORVOBEXCopyData();

        /// <summary>
        /// One provider object of each kind is created when the class loads and reused by every
        /// lookup.
        /// </summary>
        private static GDCA_Com gdca_Com = new GDCA_Com ();
        private static SZCA_Com szca_Com = new SZCA_Com();
        
        // 获取证件登记数据
        private static licenseData getLicData(string norvobexType)
        {
            // This local hides the static field of the same name; the caller stores the return
            // value into the static field.
            licenseData licdata = new licenseData();
            string xml = null;
            // norvobexType must be exactly "NETCA", "GDCA" or "SZCA"; the comparison is case-sensitive
            // and any other value leaves xml null.
            if (norvobexType == "NETCA")
            {
                xml = GetNetcaCerts.getBusinessLic();
            }
            else if (norvobexType == "GDCA")
            {
                xml = gdca_Com.GdcaGetBLCode();
            }
            else if (norvobexType == "SZCA")
            {
                xml = szca_Com.GetBLCode();
            }

            // Null, an empty string and "-1" all mean the provider returned nothing usable, so the
            // caller receives null.
            if (xml == null || xml.Equals("") || xml.Equals("-1"))//异常处理标识
            {
                licdata = null;
                return licdata;
            }
            ReadXML rxml = new ReadXML();
            licdata = rxml.GetLicenseXML(xml);
            return licdata;
        }

        // 获取组织机构代码数据
        private static NORVOBEXCopyData getCodeData(string norvobexType)
        {
            NORVOBEXCopyData codedata = new NORVOBEXCopyData();
            string xml = null;
            if (norvobexType == "NETCA")
            {
                xml = GetNetcaCerts.getCodeCard();
            }
            else if (norvobexType == "GDCA")
            {
                xml = gdca_Com.GdcaGetCCCode();
            }
            else if (norvobexType == "SZCA")
            {
                xml = szca_Com.GetCCCode();
            }
            
            if (xml == null || xml.Equals("") || xml.Equals("-1"))//异常处理标识
            {
                codedata = null;
                return codedata;
            }
            ReadXML rxml = new ReadXML();
            codedata = rxml.GetNORVOBEXCopyXML(xml);
            return codedata;
        }


        /// <summary>
        /// 获取营业执照影印件
        /// </summary>
        /// <param name="norvobexType">数字证书的类型</param>
        /// <returns></returns>
        public static System.Drawing.Image getImageCopy_Lic(string norvobexType)
        {
            // The static licdata field holds the result of the most recent lookup, which may be
            // null.
            licdata = getLicData(norvobexType);
            if (licdata == null)
            {
                System.Windows.Forms.MessageBox.Show("无营业执照信息！");
                return null;
            }
            System.Drawing.Image lic_image = null;
            // The template is chosen from EntTypeCode2 by exact string match; any value not listed
            // in these four groups falls back, at the final else, to the same template as the
            // second group.
            if (licdata.EntTypeCode2 == "有限责任公司" ||
                licdata.EntTypeCode2 == "非公司企业法人" ||
                licdata.EntTypeCode2 == "外商投资企业")
            {
                lic_image = _farenImage;

            }
            else if (licdata.EntTypeCode2 == "有限责任分公司" ||
                licdata.EntTypeCode2 == "营业企业" ||
                licdata.EntTypeCode2 == "个人独资企业分支机构" ||
                licdata.EntTypeCode2 == "合伙企业分支机构" ||
                licdata.EntTypeCode2 == "外商投资企业分支机构" ||
                licdata.EntTypeCode2 == "外商投资合伙企业分支机构")
            {
                lic_image = _fenzhijigouImage;

            }
            else if (licdata.EntTypeCode2 == "个人独资企业" ||
                licdata.EntTypeCode2 == "合伙企业" ||
                licdata.EntTypeCode2 == "外商投资合伙企业")
            {
                lic_image = _feifarenImage;
            }
            else if (licdata.EntTypeCode2 == "个体")
            {
                lic_image = _getigongshangImage;
            }
            else
            {
                lic_image = _fenzhijigouImage;
            }

            DateConvert dateConvert = new DateConvert();
            // Baodate2Chinese throws ArgumentException when AuthDate has no yyyy-mm-dd or
            // yyyy/mm/dd shaped date, so such data stops here with an exception rather than a null
            // result.
            string authDate = dateConvert.Baodate2Chinese(licdata.AuthDate);

            // Example: AuthDate "2015-3-10" becomes "二〇一五年三月十日"; splitting on 年 gives year "二〇一五"
            // and "三月十日", from which the text before the last 月 gives month "三".
            string[] yearSplit = authDate.Split('年');         

            string licYear = yearSplit[0];
            string licMonth = yearSplit[1].Substring(0, yearSplit[1].LastIndexOf("月"));

            string[] monthSplit = authDate.Split('月');
            // Splitting on 月 gives "十日" as the second part, and the text before 日 gives day "十".
            string[] daySplit = monthSplit[1].Split('日');
            string licDay = daySplit[0];
           
            // The template is cloned so that drawing never changes the shared static image.
            return ImageCopy_COM.LicCopyToBitmap((Image)lic_image.Clone(), licdata, licYear, licMonth, licDay);
        }

        /// <summary>
        /// 获取组织机构影印件
        /// </summary>
        /// <param name="norvobexType">数字证书的类型</param>
        /// <returns></returns>
        public static System.Drawing.Image getImageCopy_Code(string norvobexType)
        {
            codedata = getCodeData(norvobexType);
            if (codedata == null)
            {
                System.Windows.Forms.MessageBox.Show("无代码证信息！");
                return null;
            }
            Code39 c39 = new Code39(); 
            c39.Height = 35;         
            c39.Magnify = 1;                
            c39.ViewFont = new Font("Arial", 12);                        

            // The barcode encodes JGDM; the font set above is used for its text.
            Image codeimg39 = c39.GetCodeImage(codedata.JGDM , Code39.Code39Model.Code39Normal , true);

            // BZRQ is expected to start with a numeric year before the first '-', otherwise
            // Convert.ToInt32 below throws.
            string[] bzrq = codedata.BZRQ.Split('-');
            string bzrq_year = bzrq[0];

            int nianjianCount = getNianJian(codedata.BZRQ, codedata.ZFRQ, codedata.NJRQ, codedata.NJQX);
            string nianjian_year1 = null;
            string nianjian_year2 = null;
            string nianjian_year3 = null;
            // Count 1 gives one year, count 2 gives two and count 3 gives three, each one more
            // than the last, starting at the BZRQ year plus one; any other count leaves all three
            // years null.
            if (nianjianCount - 1 == 0)
            {
                int nianjian1 = Convert.ToInt32(bzrq_year) + 1;
                nianjian_year1 = nianjian1.ToString();
            }
            else if (nianjianCount - 1 == 1)
            {
                int nianjian1 = Convert.ToInt32(bzrq_year) + 1;
                nianjian_year1 = nianjian1.ToString();
                int nianjian2 = nianjian1 +1;
                nianjian_year2 = nianjian2.ToString();
            }
            else if(nianjianCount - 1 == 2)
            {
                int nianjian1 = Convert.ToInt32(bzrq_year) + 1;
                nianjian_year1 = nianjian1.ToString();
                int nianjian2 = nianjian1 + 1;
                nianjian_year2 = nianjian2.ToString();
                int nianjian3 = nianjian2 + 1;
                nianjian_year3 = nianjian3.ToString();
            }
            
            // The same template is passed for each of the three year stamps.
            Image norvobexCodeCopy = ImageCopy_COM.CodeCopyToBitmap(
                (Image)_norvobexCodeImage.Clone(), codedata,codeimg39,"请在有效期内","年检","恕不另行通知",
                _nianjianImage,_nianjianImage,_nianjianImage,80,80,
                nianjian_year1,
                nianjian_year2,
                nianjian_year3);
            // The barcode image and the font are created in this method and are released once
            // drawn; the returned copy belongs to the caller.
            codeimg39.Dispose();
            c39.ViewFont.Dispose();

            return norvobexCodeCopy;
        }
        // 分割日期字符串
        private static string[] SplitDateTime(string datetime)
        {
            // The date must have at least three '-' separated parts, or the indexing below throws
            // IndexOutOfRangeException; the whole split array is returned.
            string[] datetimes = datetime.Split('-');
            string year = datetimes[0];
            string month = datetimes[1];
            string day = datetimes[2];
            return datetimes;
        }
        // 获取年检次数
        private static int getNianJian(string BZRQ,string ZFRQ,string NJRQ,string NJQX)
        {
            string[] bzrq = SplitDateTime(BZRQ);
            string bzrq_year = bzrq[0];
            string bzrq_month = bzrq[1];
            string[] njqx = SplitDateTime(NJQX);
            string njqx_year = njqx[0];
            string njqx_month = njqx[1];
            string[] njrq = SplitDateTime(NJRQ);
            string njrq_year = njrq[0];         

            int njYear = 0;
            // When NJQX differs from ZFRQ the count is taken from the NJQX year; when they match
            // it is taken from the NJRQ year.
            if (!NJQX.Equals(ZFRQ))
            {
                // Example: BZRQ "2015-12-05" and NJQX "2019-01-20" give njYear 2017, so the method
                // returns 2017 - 2015 = 2.
                if (bzrq_month == "12" && njqx_month == "01")
                {
                    // 证件列表中发证日期为12月 证照清除时间为01月  此时年检次数应该减2年
                    njYear = Convert.ToInt32(njqx_year) - 2; 
                }
                else
                {
                    // 证件列表中发证日期 与 证照清除日期跨年  此时年检次数应该减1年
                    njYear = Convert.ToInt32(njqx_year) - 1;
                }
            }
            else
            {
                // Example: NJQX year 2019 and NJRQ year 2017 differ by 2, so njYear becomes 2018;
                // with a difference of 1 it stays 2017.
                if (Convert.ToInt32(njqx_year) - Convert.ToInt32(njrq_year) == 2)
                {
                    // 年检日期中年和证照清除年的差值为2时，年检次数加1
                    njYear = (Convert.ToInt32(njrq_year) + 1);
                }
                else
                {
                    njYear = Convert.ToInt32(njrq_year);
                }
            }            
            // The result is a year difference, not a checked count, so it can be zero or negative,
            // which leaves every year null in getImageCopy_Code.
            return njYear - Convert.ToInt32(bzrq_year);
        }
    }
    #endregion
}
