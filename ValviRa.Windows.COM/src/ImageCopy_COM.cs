/*
 * Stamps text and images onto supplied scan templates to build printable copies of a business
 * licence and an organisation-code certificate. Each public method takes one Graphics on the Image
 * it is given, draws at fixed pixel positions and returns that same Image, so the caller's bitmap
 * is changed in place. The two licence layouts pick label wording and row heights from the
 * entity-type string in licenseData, and the vertical one also pastes a QR code and then disposes
 * it. The code-certificate layout wraps long fields at fixed character counts and maps type codes
 * to names through two private lookup helpers.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using ValviRa.Windows.DataClass;
using ValviRa.Windows.DataClass.DataAttributeClass;
using ValviRa.Windows.CommonClass;

namespace ValviRa.Windows.COM
{
    /// <summary>
	/// ImageCopy 盖章复印类
	/// </summary>
    public class ImageCopy_COM
    {
        /// <summary>
		/// 营业执照复印功能
		/// </summary>
		/// <param name="pic">照片</param>
        public static Image LicCopyToBitmap(Image pic, licenseData licdata, string AuthYear, string AuthMonth, string AuthDay)
        {
            // picture refers to the same object as pic, not a copy, so every DrawString below
            // alters the caller's image and the return value is that same image.
            Image picture = pic;                                        //为图片创建一个Graphics对象    
            // Graphics.FromImage throws for indexed-pixel formats, so the template must be a
            // non-indexed bitmap.
            Graphics g = Graphics.FromImage(picture);

            //生成文字
            g.DrawString(licdata.EntRegNO, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(847,334));//注册号
            // The establishment date is converted once here and reused by whichever type branch
            // runs below.
            DateConvert dateConvert = new DateConvert();
            string estdate = dateConvert.Baodate2Chinese(licdata.EstDate);//成立日期
          
            // The type string picks one of five branches. They differ only in a few vertical
            // offsets and in whether the type row is drawn. A null, empty or unlisted type falls
            // to the final else.
            string type = licdata.EntTypeCode;
            // Company types use slightly lower rows than the other branches, e.g. the name at y
            // 375 and a one-row address at 462 instead of 374 and 458.
            if (type == "有限责任公司" || type == "非公司企业法人" || type == "外商投资企业")
            {
               
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 375));//企业名称

                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));//类型
                // Addresses longer than 42 characters split after the 35th character into two rows
                // 20 pixels apart. For example, a 50-character address draws characters 0-34 at y
                // 450 and 35-49 at y 470. An address of 36 to 42 characters stays on one row.
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 450));//住所
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 470));//住所
                }
                else
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 462));//住所
                // Name, type, address, person and date rows all share the x column 410; only their
                // y values vary between branches.
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 503));//法人法人代表人姓名

                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 544));//成立日期
            }
            else if (type == "有限责任分公司" || type == "营业企业" || type == "个人独资企业分支机构"
                || type == "合伙企业分支机构" || type == "外商投资企业分支机构" || type == "外商投资合伙企业分支机构")
            {
                // Branch-office types draw the same rows as companies, with the address and person
                // rows a few pixels higher.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 374));//企业名称

                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));//类型
                if (licdata.Addr.Length > 42)
                {
                    // Same 42-character test and 35-character split as above, with rows at 448 and
                    // 468.
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));//住所
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));//住所
                }
                else
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 459));//住所
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 501));//法人法人代表人姓名

                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 540));//成立日期
            }
            else if (type == "个人独资企业" || type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
            {
                // These coordinates match the final else exactly, so sole proprietorships and
                // partnerships are laid out like any unlisted type.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 374));//企业名称

                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));//类型
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));//住所
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));//住所
                }
                else
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 458));//住所
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 501));//法人法人代表人姓名

                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 540));//成立日期
            }
            else if (type == "个体")
            {
                // 个体 has no type row. The name moves down to y 414, into the space the type row at
                // 417 takes in the other branches.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 414));//企业名称

                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));//住所
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));//住所
                }
                else
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 458));//住所
                // Person and date rows sit at 504 and 546 here, a few pixels lower than the 501
                // and 540 used by most other branches.
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 504));//法人法人代表人姓名

                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 546));//成立日期
            }
            else
            {
                // Default layout for every type string not matched above, including null and the
                // empty string, since == on a null string is simply false.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 374));//企业名称

                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));//类型
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));//住所
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));//住所
                }
                else
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 458));//住所
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 501));//法人法人代表人姓名

                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 540));//成立日期
            }
            // The authority text and the authorisation date are drawn after the branch, so they
            // appear for every type. The text uses a larger 21-point font.
            g.DrawString("深圳市市场监督管理局", new Font("黑体", 21), new SolidBrush(Color.Black), new PointF(870, 645));
            g.DrawString(AuthYear, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(810, 735));//授权日期年份
            // The month is right-aligned by length: one character at x 939, two at 919, so both
            // end near the same edge. Any other length, e.g. empty or three characters, draws
            // nothing.
            if (AuthMonth.Length == 1)
            {
                // The 20-pixel shift for the one-character case matches the width of one extra
                // digit at this font size.
                g.DrawString(AuthMonth, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(939, 735));//授权日期月份
            }
            else if(AuthMonth.Length == 2)
            {
                g.DrawString(AuthMonth, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(919, 735));//授权日期月份
            }
            // The day follows the same idea with three widths: x 1002, 992 and 981 for one, two
            // and three characters. An empty day or one longer than three characters is not drawn.
            if (AuthDay.Length == 1)
            {
                g.DrawString(AuthDay, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(1002, 735));//授权日期日
            }
            else if (AuthDay.Length == 2)
            {
                g.DrawString(AuthDay, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(992, 735));//授权日期日
            }
            else if (AuthDay.Length == 3)
            {
                g.DrawString(AuthDay, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(981, 735));//授权日期日
            }
            // Disposing the Graphics releases only the drawing surface. The image stays valid and
            // goes back to the caller, who owns it.
            g.Dispose();

            return picture;
        }
        /// <summary>
        /// 竖向排版
        /// </summary>
        /// <param name="pic"></param>
        /// <param name="licdata"></param>
        /// <returns></returns>
        public static Image VerticalLicCopyToBitmap(Image pic, licenseData licdata,string AuthYear, string AuthMonth, string AuthDay, Image QRCodeImage)
        {
            // As in LicCopyToBitmap, the caller's image is drawn on in place. Positions here reach
            // x 2777 and y 4388, and anything outside the template's bounds does not appear.
            Image picture = pic;                                        //为图片创建一个Graphics对象    
            Graphics g = Graphics.FromImage(picture);

            //生成文字
            
            //成立日期转换为----年---月---日的形式
            string[] estdates = licdata.EstDate.Split('-');
            // EstDate must split on '-' into at least three parts, or indexing throws
            // IndexOutOfRangeException. The parts are used as given, e.g. "2015-03-07" becomes
            // 2015年03月07日 with the leading zeros kept.
            string estdate = estdates[0] + "年" + estdates[1] + "月" + estdates[2] + "日";

            // The type string drives the label wording below with the same groups as
            // LicCopyToBitmap.
            string type = licdata.EntTypeCode;
            //2017年10月16日认为是是统计分类改革
            bool isNew = true;
            // isNew stays true unless AuthDate parses to a date before 16 October 2017. A null or
            // unparsable AuthDate throws inside the try, is swallowed, and keeps the newer labels.
            try
            {
                DateTime auth = DateTime.Parse(licdata.AuthDate);
                DateTime change = new DateTime(2017,10,16);
                // CompareTo is negative only for strictly earlier values, so an AuthDate of
                // exactly 2017-10-16 counts as new. Parsing uses the current culture's date rules.
                if (auth.CompareTo(change) < 0)
                {
                    isNew = false;
                }
                else
                {
                    isNew = true;
                }
            }
            catch (Exception)
            {
                
                
            }

            
            #region 公共加法
            //统一社会信用代码
            g.DrawString("统一社会信用代码", new Font("", 18), new SolidBrush(Color.Black), new PointF(1730, 1621));//统一社会信用代码
            // The USCI row and the name label are drawn the same way whatever the name length, so
            // they sit outside the long and short name branches.
            g.DrawString(licdata.USCI, new Font("宋体", 16,FontStyle.Bold), new SolidBrush(Color.Black), new PointF(2420, 1626));//注册号

            //名称
            g.DrawString("名", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 1871));
            // The two label characters sit at the outer label columns 614 and 1200. Every label in
            // this method spreads its characters evenly between these two x values.
            g.DrawString("称", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 1871));
            #endregion
            // A trimmed name longer than 21 characters takes two rows 100 pixels apart. Most rows
            // below then sit about 100 pixels lower than in the else branch, e.g. the type label
            // at 2195 instead of 2095.
            if (licdata.EntName.Trim().Length > 21)//企业名称超过21位
            {

                // The first row takes characters 0-20 and the second the rest. For example, a
                // 30-character name with no surrounding spaces draws 21 characters at y 1880 and 9
                // at y 1980.
                g.DrawString(licdata.EntName.Substring(0,21), new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 1880));//企业名称
                g.DrawString(licdata.EntName.Substring(21,licdata.EntName.Trim().Length-21), new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 1980));//企业名称

                
                //类型
                //新
                if (isNew)
                {
                    // Newer licences label the type row with two characters at the ends. Older
                    // ones spread four characters at 614, 809, 1004 and 1200, steps of
                    // (1200-614)/3, about 195 pixels.
                    g.DrawString("类", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2195));
                    g.DrawString("型", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2195));
                }
                else//旧
                {
                    g.DrawString("主", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2195));
                    g.DrawString("体", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2195));
                    g.DrawString("类", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2195));
                    g.DrawString("型", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2195));
                }
                // The type value sits 15 pixels below its label, at y 2210, in the shared value
                // column x 1350.
                g.DrawString(licdata.EntTypeCode, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2210));//类型



                //住所
                if (licdata.Addr.Trim().Length > 21)//住所超过21位
                {
                    //修改为两行文字
                    if (licdata.Addr.Trim().Length < 42)//不到两行
                    {
                        // Address size picks the font. A trimmed length of 22-41 uses size 20. An
                        // untrimmed length above 72 uses size 15. Lengths from 42 to 72 use size
                        // 18, e.g. 50 characters gives 18. The rectangle makes DrawString wrap the
                        // text inside its width.
                        RectangleF rectf = new RectangleF(new PointF(1350, 2439), new SizeF(1700, 1000));
                        g.DrawString(licdata.Addr, new Font("宋体", 20), new SolidBrush(Color.Black), rectf);//住所
                    }
                    else if (licdata.Addr.Length > 72)//超过3行
                    {
                        // Long addresses get smaller text in a narrower box 1600 wide and only 290
                        // tall. Rows that do not fit that height are cut off by the layout
                        // rectangle.
                        RectangleF rectf = new RectangleF(new PointF(1350, 2439), new SizeF(1600, 290));
                        g.DrawString(licdata.Addr, new Font("宋体", 15), new SolidBrush(Color.Black), rectf);//住所
                    }
                    else
                    {
                        RectangleF rectf = new RectangleF(new PointF(1350, 2439), new SizeF(1700, 1000));
                        // The 1000-pixel-tall box here does not limit height, so a wrapped address
                        // may run into the person row below it.
                        g.DrawString(licdata.Addr, new Font("宋体", 18), new SolidBrush(Color.Black), rectf);//住所
                    }
                    //住所
                    //新
                    if (type == "有限责任公司" || type == "非公司企业法人" || type == "外商投资企业")
                    {
                        // Companies get the labels 住所 and 法定代表人. The person label sits at y 2743,
                        // 324 pixels below the address label, which leaves room for a wrapped
                        // address.
                        g.DrawString("住", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));


                        // A five-character label uses steps of (1200-614)/4, about 146.5 pixels:
                        // 614, 760, 906, 1053, 1200.
                        g.DrawString("法", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2743));
                        g.DrawString("定", new Font("", 27), new SolidBrush(Color.Black), new PointF(760, 2743));
                        g.DrawString("代", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2743));
                        g.DrawString("表", new Font("", 27), new SolidBrush(Color.Black), new PointF(1053, 2743));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2743));
                    }
                    else if (type == "有限责任分公司" || type == "营业企业" || type == "个人独资企业分支机构"
                    || type == "合伙企业分支机构" || type == "外商投资企业分支机构" || type == "外商投资合伙企业分支机构")
                    {

                        // Branch offices and the final else draw identical labels, so an unlisted
                        // type is labelled the same as a branch.
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));

                        // A three-character label puts its middle character at 907, halfway
                        // between 614 and 1200.
                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2743));
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2743));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2743));
                    }
                    else if (type == "个人独资企业" || type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                    {
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));

                        // Within this group exactly one of the two ifs matches. 个人独资企业 is tested
                        // alone, and the second test lists the other four members.
                        if (type == "个人独资企业")
                        {
                            g.DrawString("投", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2743));
                            g.DrawString("资", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2743));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2743));
                        }
                        if (type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                        {
                            // A seven-character label uses steps of 586/6, about 97.7 pixels,
                            // giving 614, 711, 808, 906, 1004, 1102 and 1200.
                            g.DrawString("执", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2743));
                            g.DrawString("行", new Font("", 27), new SolidBrush(Color.Black), new PointF(711, 2743));
                            g.DrawString("事", new Font("", 27), new SolidBrush(Color.Black), new PointF(808, 2743));
                            g.DrawString("务", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2743));
                            g.DrawString("合", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2743));
                            g.DrawString("伙", new Font("", 27), new SolidBrush(Color.Black), new PointF(1102, 2743));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2743));
                        }


                    }
                    else if (type == "个体")
                    {
                        // 个体 shares the 经营场所 address label but names the person 经营者.
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2743));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2743));
                        g.DrawString("者", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2743));
                    }
                    else
                    {

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));


                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2743));
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2743));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2743));
                    }
                    //法人/投资人
                    g.DrawString(licdata.LeRepName, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2767));//法人法人代表人姓名

                    //成立日期
                    g.DrawString("成", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2967));
                    // The date label sits 224 pixels below the person label (2967 against 2743).
                    // Its value at 2993 is 26 pixels lower, in the value column.
                    g.DrawString("立", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2967));
                    g.DrawString("日", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2967));
                    g.DrawString("期", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2967));

                    // estdate was built once at the top, so the same text appears in all four name
                    // and address combinations.
                    g.DrawString(estdate, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2993));//成立日期
                }
                else//住所到一行
                {
                    //住所
                    g.DrawString(licdata.Addr, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2439));//住所
                    //住所
                    //新
                    if (type == "有限责任公司" || type == "非公司企业法人" || type == "外商投资企业")
                    {
                        // With a one-row address the person row moves up 100 pixels to 2643 and
                        // the date label to 2867, compared with the wrapped-address case above.
                        g.DrawString("住", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));


                        // Same five-character spacing as the wrapped case, only the y value
                        // changes.
                        g.DrawString("法", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2643));
                        g.DrawString("定", new Font("", 27), new SolidBrush(Color.Black), new PointF(760, 2643));
                        g.DrawString("代", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2643));
                        g.DrawString("表", new Font("", 27), new SolidBrush(Color.Black), new PointF(1053, 2643));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2643));
                    }
                    else if (type == "有限责任分公司" || type == "营业企业" || type == "个人独资企业分支机构"
                    || type == "合伙企业分支机构" || type == "外商投资企业分支机构" || type == "外商投资合伙企业分支机构")
                    {

                        // Branch labels here are identical to the wrapped case except for y 2643.
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));

                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2643));
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2643));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2643));
                    }
                    else if (type == "个人独资企业" || type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                    {
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));

                        // Same either-or split between 投资人 and 执行事务合伙人 as in the wrapped-address
                        // case.
                        if (type == "个人独资企业")
                        {
                            g.DrawString("投", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2643));
                            g.DrawString("资", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2643));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2643));
                        }
                        if (type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                        {
                            g.DrawString("执", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2643));
                            g.DrawString("行", new Font("", 27), new SolidBrush(Color.Black), new PointF(711, 2643));
                            g.DrawString("事", new Font("", 27), new SolidBrush(Color.Black), new PointF(808, 2643));
                            g.DrawString("务", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2643));
                            g.DrawString("合", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2643));
                            g.DrawString("伙", new Font("", 27), new SolidBrush(Color.Black), new PointF(1102, 2643));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2643));
                        }


                    }
                    else if (type == "个体")
                    {
                        // 个体 labels follow the wrapped case with the person row at 2643.
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2643));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2643));
                        g.DrawString("者", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2643));
                    }
                    else
                    {

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2419));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2419));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2419));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2419));


                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2643));
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2643));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2643));
                    }
                    //法人/投资人
                    g.DrawString(licdata.LeRepName, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2667));//法人法人代表人姓名

                    //成立日期
                    g.DrawString("成", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2867));
                    g.DrawString("立", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2867));
                    g.DrawString("日", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2867));
                    g.DrawString("期", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2867));

                    // The date value sits 26 pixels under its label, as in the other branches.
                    g.DrawString(estdate, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2893));//成立日期
                }
            }
            else
            {
                
                // Names of 21 trimmed characters or fewer fit one row at y 1880, and the rows
                // below start about 100 pixels higher than in the long-name branch.
                g.DrawString(licdata.EntName, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 1880));//企业名称

                //类型
                //新
                if (isNew)
                {
                    // The same old and new type-label choice as the long-name branch, drawn at y
                    // 2095.
                    g.DrawString("类", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2095));
                    g.DrawString("型", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2095));
                }
                else//旧
                {
                    g.DrawString("主", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2095));
                    g.DrawString("体", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2095));
                    g.DrawString("类", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2095));
                    g.DrawString("型", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2095));
                }
                // The type value at 2110 is again 15 pixels below its label.
                g.DrawString(licdata.EntTypeCode, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2110));//类型



                //住所
                if (licdata.Addr.Trim().Length > 21)//住所超过21位
                {
                    //修改为两行文字
                    if (licdata.Addr.Trim().Length < 42)//不到两行
                    {
                        // The address box starts at y 2323 here, with the same three-way font
                        // choice. For example, a 30-character address uses size 20 and a
                        // 90-character one uses size 15.
                        RectangleF rectf = new RectangleF(new PointF(1350, 2323), new SizeF(1700, 1000));
                        g.DrawString(licdata.Addr, new Font("宋体", 20), new SolidBrush(Color.Black), rectf);
                    }
                    else if (licdata.Addr.Length > 72)//超过3行
                    {
                        // The 290-pixel height again clips rows that do not fit.
                        RectangleF rectf = new RectangleF(new PointF(1350, 2323), new SizeF(1600, 290));
                        g.DrawString(licdata.Addr, new Font("宋体", 15), new SolidBrush(Color.Black), rectf);//住所
                    }
                    else
                    {
                        RectangleF rectf = new RectangleF(new PointF(1350, 2323), new SizeF(1700, 1000));
                        g.DrawString(licdata.Addr, new Font("宋体", 18), new SolidBrush(Color.Black), rectf);
                    }
                    //住所
                    //新
                    if (type == "有限责任公司" || type == "非公司企业法人" || type == "外商投资企业")
                    {
                        // The address label at 2320 sits 3 pixels above the wrapped text. The
                        // person row at 2644 keeps the same 324-pixel gap as the long-name branch.
                        g.DrawString("住", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));


                        g.DrawString("法", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2644));
                        g.DrawString("定", new Font("", 27), new SolidBrush(Color.Black), new PointF(760, 2644));
                        g.DrawString("代", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2644));
                        g.DrawString("表", new Font("", 27), new SolidBrush(Color.Black), new PointF(1053, 2644));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2644));
                    }
                    else if (type == "有限责任分公司" || type == "营业企业" || type == "个人独资企业分支机构"
                    || type == "合伙企业分支机构" || type == "外商投资企业分支机构" || type == "外商投资合伙企业分支机构")
                    {

                        // Branch and unlisted types share these labels, as elsewhere.
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));

                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2644));
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2644));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2644));
                    }
                    else if (type == "个人独资企业" || type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                    {
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));

                        // The same either-or person label as the other three combinations, here at
                        // y 2644.
                        if (type == "个人独资企业")
                        {
                            g.DrawString("投", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2644));
                            g.DrawString("资", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2644));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2644));
                        }
                        if (type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                        {
                            g.DrawString("执", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2644));
                            g.DrawString("行", new Font("", 27), new SolidBrush(Color.Black), new PointF(711, 2644));
                            g.DrawString("事", new Font("", 27), new SolidBrush(Color.Black), new PointF(808, 2644));
                            g.DrawString("务", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2644));
                            g.DrawString("合", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2644));
                            g.DrawString("伙", new Font("", 27), new SolidBrush(Color.Black), new PointF(1102, 2644));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2644));
                        }


                    }
                    else if (type == "个体")
                    {
                        // 个体 labels for a short name with a wrapped address.
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2644));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2644));
                        g.DrawString("者", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2644));
                    }
                    else
                    {

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));


                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2644));
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2644));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2644));
                    }
                    //法人/投资人
                    g.DrawString(licdata.LeRepName, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2653));//法人法人代表人姓名

                    //成立日期
                    g.DrawString("成", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2870));
                    // Person value at 2653 and date at 2870 and 2890 pair with 2767, 2967 and 2993
                    // in the long-name branch, so the offsets are not a single uniform shift.
                    g.DrawString("立", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2870));
                    g.DrawString("日", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2870));
                    g.DrawString("期", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2870));

                    // The date value is 20 pixels under its label here, against 26 in the
                    // long-name branch.
                    g.DrawString(estdate, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2890));//成立日期
                }
                else//住所到一行
                {

                    //住所
                    g.DrawString(licdata.Addr, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2363));//住所
                    //住所
                    //新
                    if (type == "有限责任公司" || type == "非公司企业法人" || type == "外商投资企业")
                    {
                        // A short name with a one-row address puts the address text at 2363, 43
                        // pixels below its label at 2320. The person and date labels move up to
                        // 2544 and 2770.
                        g.DrawString("住", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));


                        // Five-character company label at the same columns as before, y 2544.
                        g.DrawString("法", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2544));
                        g.DrawString("定", new Font("", 27), new SolidBrush(Color.Black), new PointF(760, 2544));
                        g.DrawString("代", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2544));
                        g.DrawString("表", new Font("", 27), new SolidBrush(Color.Black), new PointF(1053, 2544));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2544));
                    }
                    else if (type == "有限责任分公司" || type == "营业企业" || type == "个人独资企业分支机构"
                    || type == "合伙企业分支机构" || type == "外商投资企业分支机构" || type == "外商投资合伙企业分支机构")
                    {

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));

                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2544));
                        // Branch person label at the three-character columns, y 2544.
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2544));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2544));
                    }
                    else if (type == "个人独资企业" || type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                    {
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));

                        // Same either-or person label, at y 2544.
                        if (type == "个人独资企业")
                        {
                            g.DrawString("投", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2544));
                            g.DrawString("资", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2544));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2544));
                        }
                        if (type == "合伙企业" || type == "外商投资合伙企业" || type == "有限合伙" || type == "普通合伙")
                        {
                            g.DrawString("执", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2544));
                            g.DrawString("行", new Font("", 27), new SolidBrush(Color.Black), new PointF(711, 2544));
                            g.DrawString("事", new Font("", 27), new SolidBrush(Color.Black), new PointF(808, 2544));
                            g.DrawString("务", new Font("", 27), new SolidBrush(Color.Black), new PointF(906, 2544));
                            g.DrawString("合", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2544));
                            g.DrawString("伙", new Font("", 27), new SolidBrush(Color.Black), new PointF(1102, 2544));
                            g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2544));
                        }

                    }
                    else if (type == "个体")
                    {
                        // 个体 labels for the shortest layout.
                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2544));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2544));
                        g.DrawString("者", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2544));
                    }
                    else
                    {

                        g.DrawString("经", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2320));
                        g.DrawString("营", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2320));
                        g.DrawString("场", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2320));
                        g.DrawString("所", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2320));


                        g.DrawString("负", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2544));
                        g.DrawString("责", new Font("", 27), new SolidBrush(Color.Black), new PointF(907, 2544));
                        g.DrawString("人", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2544));
                    }
                    //法人/投资人
                    g.DrawString(licdata.LeRepName, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2553));//法人法人代表人姓名

                    //成立日期
                    g.DrawString("成", new Font("", 27), new SolidBrush(Color.Black), new PointF(614, 2770));
                    // Date label at 2770, with its value 20 pixels lower at 2790.
                    g.DrawString("立", new Font("", 27), new SolidBrush(Color.Black), new PointF(809, 2770));
                    g.DrawString("日", new Font("", 27), new SolidBrush(Color.Black), new PointF(1004, 2770));
                    g.DrawString("期", new Font("", 27), new SolidBrush(Color.Black), new PointF(1200, 2770));

                    // This is the last branch-specific row; everything after it is drawn for all
                    // inputs.
                    g.DrawString(estdate, new Font("宋体", 20), new SolidBrush(Color.Black), new PointF(1350, 2790));//成立日期
                }
            }
            //发证日期
            #region 公共
           
            g.DrawString(AuthYear,  new Font("宋体", 20), new SolidBrush(Color.Black), new
                PointF(2251, 4388));//授权日期年份
            // Year, month and day are drawn at fixed x positions with no shift by length, unlike
            // LicCopyToBitmap. They are separate from licdata.AuthDate, which only chooses isNew.
            g.DrawString(AuthMonth, new Font("宋体", 20), new SolidBrush(Color.Black), new
                PointF(2564, 4388));//授权日期月份
            g.DrawString(AuthDay, new Font("宋体", 20), new SolidBrush(Color.Black), new


                PointF(2777, 4388));//授权日期日
            // The QR code is scaled to three times its size minus 160 pixels on each side. For
            // example, a 100×100 code becomes 140×140 at (664, 3960). A side of 53 pixels or less
            // gives a negative rectangle dimension.
            Rectangle rect = new Rectangle(664, 3960, QRCodeImage.Width * 3 - 160, QRCodeImage.Height * 3 - 160);
            // The QR code is drawn after all text, so it covers anything already drawn inside its
            // rectangle.
            g.DrawImage(QRCodeImage, rect);

            #endregion
            g.Dispose();
            // QRCodeImage is disposed here, so the caller must not use it after this call. pic is
            // not disposed and is returned.
            QRCodeImage.Dispose();
            return picture;
        }
        /// <summary>
        /// 大图小照片打印代码证复印，代码证证从外面传进来
        /// </summary>
        public static Image CodeCopyToBitmap(Image pic, NORVOBEXCopyData codeCopyData, Image codeImage)
        {
            // Draws the organisation-code certificate fields onto pic in place, at positions under
            // 600 pixels, then pastes codeImage at (135, 175) at its own size.
            Image picture = pic;                                        //为图片创建一个Graphics对象    
            Graphics g = Graphics.FromImage(picture);


            string jgdm = codeCopyData.JGDM;//代码
            // JGDM needs at least nine characters, or Substring throws. The first eight and the
            // ninth are joined with a dash, e.g. "123456789" becomes "12345678-9", and any
            // characters past the ninth are dropped.
            jgdm = jgdm.Substring(0, 8) + "-" + jgdm.Substring(8, 1);

            //1-9
            for (int i = 0; i < jgdm.Length; i++)
            {
                // Each of the ten characters, dash included, is drawn on its own 20 pixels apart
                // from x 135, giving a fixed pitch whatever each glyph's width.
                g.DrawString(jgdm[i].ToString(), new Font("OCR-B-10 BT", 16, FontStyle.Bold), new SolidBrush(Color.Black), new PointF(135 + 20 * i, 155));
            }

            //17-33
            //注意组织机构名称过长，需要换行处理
            int length = codeCopyData.JGMC.Length;
            int lineLength = 15;//每行15个字符
            // Names over 15 characters are cut into full 15-character rows plus a remainder row,
            // 20 pixels apart from y 245. For example, 32 characters give rows of 15, 15 and 2 at
            // y 245, 265 and 285.
            if (length > lineLength)
            {
                // When the length is an exact multiple, e.g. 30, the loop draws two full rows and
                // the remainder call then draws an empty string on a third row.
                int nameLines = length / lineLength;//15个一段
                for (int i = 0; i < nameLines; i++)
                {
                    g.DrawString(codeCopyData.JGMC.Substring(lineLength * i, lineLength), new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 245 + 20 * i));
                }
                g.DrawString(codeCopyData.JGMC.Substring(lineLength * nameLines, length - lineLength * nameLines), new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 245 + 20 * nameLines));
            }
            else
                g.DrawString(codeCopyData.JGMC, new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 245));

            //L1-39
            
            string jglxshow = GetShow_JGLX(codeCopyData.JGLX.Trim());
            // JGLX is mapped from a code to a display name, and JGLXDM the other way, from a name
            // to a code. Both are trimmed first, so neither may be null.
            string jglxdmshow = GetShow_JGLXDM(codeCopyData.JGLXDM.Trim());
            
            string jglxfddbr = "";
            // Codes 1, 3, 5, 7, A and C label the person 法定代表人. Everything else, including
            // unmatched values passed through unchanged, gets 负责人.
            if (jglxdmshow == "1" || jglxdmshow == "3" || jglxdmshow == "5" || jglxdmshow == "7" || jglxdmshow == "A" || jglxdmshow == "C")
            {
                jglxfddbr = jglxshow + "（法定代表人：" + codeCopyData.FDDBR + "）";
            }
            else
            {
                jglxfddbr = jglxshow + "（负责人：" + codeCopyData.FDDBR + "）";
            }
            
            // The type and person text wraps at 15 characters from y 315. Unlike the name, there
            // is no short-text test: for text under 15 characters typeLines is 0 and only the
            // remainder row is drawn.
            length = jglxfddbr.Length;
            lineLength = 15;//每行15个字符
            int typeLines = length / lineLength;//15个一段
            for (int i = 0; i < typeLines; i++)
            {
                g.DrawString(jglxfddbr.Substring(lineLength * i, lineLength), new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 315 + 20 * i));
            }
            g.DrawString(jglxfddbr.Substring(lineLength * typeLines, length - lineLength * typeLines), new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 315 + 20 * typeLines));

            //L3-57
            length = codeCopyData.JGDZ.Length;
            // The address uses a 12-point font and 19 characters per row from y 360. For example,
            // 40 characters give rows of 19, 19 and 2.
            lineLength = 19;//每行19个字符
            int addrLines = length / lineLength;//19个一段
            for (int i = 0; i < addrLines; i++)
            {
                g.DrawString(codeCopyData.JGDZ.Substring(lineLength * i, lineLength), new Font("宋体", 12), new SolidBrush(Color.Black), new PointF(140, 360 + 20 * i));
            }
            g.DrawString(codeCopyData.JGDZ.Substring(lineLength * addrLines, length - lineLength * addrLines), new Font("宋体", 12), new SolidBrush(Color.Black), new PointF(140, 360 + 20 * addrLines));

            //L5
            string[] bzrqs = codeCopyData.BZRQ.Split('-');
            // BZRQ and ZFRQ must each split on '-' into at least three parts, or indexing throws.
            // The parts are shown as given, e.g. "2010-05-06" becomes 自2010年05月06日.
            string bzrq_year = bzrqs[0];
            string bzrq_month = bzrqs[1];
            string bzrq_day = bzrqs[2];
            string bzrqresult = "自" + bzrq_year + "年" + bzrq_month + "月" + bzrq_day + "日";


            //L6
            string[] zfrqs = codeCopyData.ZFRQ.Split('-');
            string zfrq_year = zfrqs[0];
            string zfrq_month = zfrqs[1];
            string zfrq_day = zfrqs[2];
            // The end date is prefixed 至 and drawn 20 pixels below the start date.
            string zfrqresult = "至" + zfrq_year + "年" + zfrq_month + "月" + zfrq_day + "日";


            //L7
            g.DrawString(bzrqresult, new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 430));

            //L8
            g.DrawString(zfrqresult, new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 450));

            //L9
            g.DrawString(codeCopyData.BFDWMC, new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 477));

            //L10
            g.DrawString(codeCopyData.ZSLSH, new Font("宋体", 14), new SolidBrush(Color.Black), new PointF(140, 520));
            // codeImage is drawn last at its own pixel size, so it covers any text inside its
            // rectangle. Unlike QRCodeImage in VerticalLicCopyToBitmap, it is not disposed here
            // and stays with the caller.
            Rectangle rect = new Rectangle(135, 175, codeImage.Width, codeImage.Height);
            g.DrawImage(codeImage, rect);
            g.Dispose();

            return picture;
        }

        /// <summary>
        /// Maps a one-character code to its display name. Code 4 maps to an empty string, and any
        /// unmatched value, including the empty string, is returned unchanged.
        /// </summary>
        private static string GetShow_JGLX(string jglx)
        {
            string jglxshow = null;
            if (jglx == "1")
            {
                jglxshow = "企业法人";
            }
            else if (jglx == "2")
            {
                jglxshow = "企业非法人";
            }
            else if (jglx == "3")
            {
                jglxshow = "事业单位";
            }
            else if (jglx == "4")
            {

                jglxshow = "";
            }
            else if (jglx == "5")
            {
                jglxshow = "社团法人";
            }
            else if (jglx == "6")
            {
                jglxshow = "社团非法人";
            }
            else if (jglx == "7")
            {
                jglxshow = "机关法人";
            }
            else if (jglx == "8")
            {
                jglxshow = "机关非法人";
            }
            else if (jglx == "A")
            {
                jglxshow = "民办非企业";
            }
            else if (jglx == "B")
            {
                jglxshow = "个体工商户";
            }
            else if (jglx == "C")
            {
                jglxshow = "公会法人";
            }
            else if (jglx == "9")
            {
                jglxshow = "其它机构";
            }
            else
            {
                // Passing unknown input through means a value that is already a display name stays
                // readable in the drawn text.
                jglxshow = jglx;
            }
            return jglxshow;
        }
        /// <summary>
        /// Reverse lookup from display name to code over the same names as GetShow_JGLX, except
        /// that nothing maps to 4. Unmatched input comes back unchanged, so a value that is already
        /// a code, e.g. "3", stays "3".
        /// </summary>
        private static string GetShow_JGLXDM(string jglxdm)
        {
            string jglxdmshow = null;
            if (jglxdm == "企业法人")
            {
                jglxdmshow = "1";
            }
            else if (jglxdm == "企业非法人")
            {
                jglxdmshow = "2";

            }
            else if (jglxdm == "事业单位")
            {
                jglxdmshow = "3";

            }
            else if (jglxdm == "社团法人")
            {
                jglxdmshow = "5";

            }
            else if (jglxdm == "社团非法人")
            {
                jglxdmshow = "6";

            }
            else if (jglxdm == "机关法人")
            {
                jglxdmshow = "7";

            }
            else if (jglxdm == "机关非法人")
            {
                jglxdmshow = "8";
            }
            else if (jglxdm == "民办非企业")
            {
                jglxdmshow = "A";
            }
            else if (jglxdm == "个体工商户")
            {
                jglxdmshow = "B";
            }
            else if (jglxdm == "公会法人")
            {
                jglxdmshow = "C";
            }
            else if (jglxdm == "其它机构")
            {
                jglxdmshow = "9";
            }
            else
            {
                jglxdmshow = jglxdm;
            }
            return jglxdmshow;
        }
        private static int getNianJian(string BZRQ, string ZFRQ, string NJRQ, string NJQX)
        {
            // Every date string must split on '-' into at least three parts with numeric years, or
            // indexing or Convert.ToInt32 throws. Only the year and month parts are read.
            string[] bzrq = SplitDateTime(BZRQ);
            string bzrq_year = bzrq[0];
            string bzrq_month = bzrq[1];

            string[] njqx = SplitDateTime(NJQX);
            string njqx_year = njqx[0];
            string njqx_month = njqx[1];

            string[] njrq = SplitDateTime(NJRQ);
            string njrq_year = njrq[0];

            //如果第二次年检有效期是下一年，并且发证年月日和以前第二次年检日期不一样，
            //那么年间的年数应该是本次年检的年份减去两年
            int njYear = 0;
            // When NJQX differs from ZFRQ as strings, the year is NJQX's year minus 1, or minus 2
            // when BZRQ's month is "12" and NJQX's month is "01". For example, BZRQ 2010-12-05
            // with NJQX 2014-01-31 gives 2012.
            if (!NJQX.Equals(ZFRQ))
            {

                // Months are compared as exact strings, so "1" does not match "01".
                if (bzrq_month == "12" && njqx_month == "01")
                {
                    njYear = Convert.ToInt32(njqx_year) - 2;
                }
                else
                {
                    njYear = Convert.ToInt32(njqx_year) - 1;
                }
            }
            else if (Convert.ToInt32(njqx_year) - Convert.ToInt32(njrq_year) == 2)
            {
                // When NJQX equals ZFRQ and its year is exactly two above NJRQ's, NJRQ's year plus
                // one is used. For example, NJRQ 2013 and NJQX 2015 give 2014. Any other gap uses
                // NJRQ's year as is.
                njYear = Convert.ToInt32(njrq_year) + 1;
            }
            else
            {
                njYear = Convert.ToInt32(njrq_year);
            }





            // The result is the chosen year minus BZRQ's year. With BZRQ 2010 and a chosen year of
            // 2012, it returns 2.
            return njYear - Convert.ToInt32(bzrq_year);
        }
        private static string[] SplitDateTime(string datetime)
        {
            // Only the Split result is returned, but indexes 0 to 2 are read here, so input with
            // fewer than three dash-separated parts throws inside this helper.
            string[] datetimes = datetime.Split('-');
            string year = datetimes[0];
            string month = datetimes[1];
            string day = datetimes[2];
            return datetimes;
        }
    }
}
