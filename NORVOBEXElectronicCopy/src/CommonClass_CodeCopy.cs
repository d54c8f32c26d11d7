/*
 * Provides static helpers that share no state. One helper counts annual-inspection years from
 * "yyyy-MM-dd" strings. Another draws an organization code as a Code39 barcode into a PictureBox.
 * A third decodes bytes into an Image, and a pair of helpers maps organization-type codes to
 * Chinese display names and back. Unmatched input passes through both mappings unchanged.
 */
using System;
using System.IO;
using System.Drawing;
using ValviRa.Windows.COM;
using ValviRa.Windows.DataClass;
using System.Drawing.Imaging;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.CommonClass.barcode;
using System.Windows.Forms;

namespace NORVOBEXElectronicCopy
{
    public class CommonClass_CodeCopy
    {
        #region 计算年检、变更年检
        /// <summary>
        /// 分割日期
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        private static string[] SplitDateTime(string datetime)
        {
            // The indexing below throws IndexOutOfRangeException when the text has fewer than two
            // dashes, and Split throws on null. The whole array is returned, so callers read year,
            // month and day as strings at indexes 0, 1 and 2.
            string[] datetimes = datetime.Split(new char[] { '-' });
            string year = datetimes[0];
            string month = datetimes[1];
            string day = datetimes[2];
            return datetimes;
        }
        /// <summary>
        /// 获取年检年限
        /// </summary>
        /// <param name="BZRQ">批准日期</param>
        /// <param name="ZFRQ">作废日期</param>
        /// <param name="NJRQ">年检日期</param>
        /// <param name="NJQX">年检期限</param>
        /// <returns></returns>
        public static int getNianJian(string BZRQ, string ZFRQ, string NJRQ, string NJQX)
        {
            // Returns the chosen inspection year minus the approval year. With no void date
            // matching the deadline, a 2010 approval and a 2015-06 deadline give 2014 - 2010 = 4.
            int njYear;
            string[] bzrq = SplitDateTime(BZRQ);
            string bzrq_year = bzrq[0];
            string bzrq_month = bzrq[1];
            string[] njqx = SplitDateTime(NJQX);
            string njqx_year = njqx[0];
            string njqx_month = njqx[1];
            string[] njrq = SplitDateTime(NJRQ);
            string njrq_year = njrq[0];

            // Exact string equality picks the basis. When the deadline differs from the void date,
            // the count comes from the deadline year. When they match, it comes from the
            // inspection date's year.
            if (!NJQX.Equals(ZFRQ))
            {
                // A December approval with a January deadline drops one more year. For example,
                // BZRQ 2010-12-05 with NJQX 2015-01-31 gives njYear = 2013 and a result of 3.
                if (bzrq_month=="12"&&njqx_month=="01")
                {
                    njYear = Convert.ToInt32(njqx_year) - 2;
                }
                else
                {
                    njYear = Convert.ToInt32(njqx_year) - 1;
                }
            }
            else
            {
                // When the deadline is two years after the inspection year, the year between them
                // also counts. For example, NJRQ in 2013 and NJQX in 2015 give njYear = 2014.
                if (Convert.ToInt32(njqx_year) - Convert.ToInt32(njrq_year) == 2)
                {
                    njYear = Convert.ToInt32(njrq_year) + 1;
                }
                else
                {
                    njYear = Convert.ToInt32(njrq_year);
                }
            }
            // Convert.ToInt32 throws FormatException on a non-numeric year. The result is zero or
            // negative when the chosen year does not pass the approval year.
            return njYear - Convert.ToInt32(bzrq_year);
        }
        #endregion

        #region 加载条码
        /// <summary>
        /// The organization code is drawn as a Code39 image 35 pixels high at magnification 1, with
        /// an Arial 12 caption, and becomes the PictureBox background. Any exception is only
        /// logged, so the box keeps whatever image it had before.
        /// </summary>
        public static void loadBarcode(string jgdm, PictureBox barcode_picBox)
        {
            try
            {
                //机构索引
                string jgsy = jgdm;
                //条码显示
                Code39 c39 = new Code39();
                c39.Height = 35;
                c39.Magnify = 1;
                c39.ViewFont = new Font("Arial", 12);
                Image codeimg39 = c39.GetCodeImage(jgsy, Code39.Code39Model.Code39, true);
                MemoryStream ms = new MemoryStream();
                // Encodes the barcode image as JPEG into the memory stream.
                codeimg39.Save(ms, ImageFormat.Jpeg);

                // The PictureBox receives the same Image object that the barcode generator
                // returned.
                barcode_picBox.BackgroundImage = codeimg39;
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(typeof(CommonClass_CodeCopy), "项目初始化加载条码：" + exp.Message);
            }
        }
        #endregion

        #region 二进制转换成图片
        /// <summary>
        /// 二进制转换成图片
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private static Image ByteToImage(Byte[] buffer)
        {
            // A null buffer makes the MemoryStream constructor throw. Bytes that are not a
            // readable image make Image.FromStream throw ArgumentException.
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                // Decoding starts from the first byte of the buffer.
                ms.Position = 0;
                Image img = Image.FromStream(ms);
                ms.Close();
                return img;
            }
        }
        #endregion

        #region 获取显示机构类型
        /// <summary>
        /// Maps single-character type codes "1" to "9" and "A" to "C" to Chinese names. Any other
        /// value, null included, comes back as given.
        /// </summary>
        public static string GetShow_JGLX(string jglx)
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
                // Code "4" is shown as an empty string.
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
                jglxshow = jglx;
            }
            return jglxshow;
        }
        /// <summary>
        /// Reverses GetShow_JGLX, but no name maps to "4". An empty string falls through unchanged,
        /// so code "4" becomes "" and then stays "".
        /// </summary>
        public static string GetShow_JGLXDM(string jglxdm)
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
                // Unknown names, such as codes already in short form, are returned as given.
                jglxdmshow = jglxdm;
            }
            return jglxdmshow;
        }
        #endregion

    }
}
