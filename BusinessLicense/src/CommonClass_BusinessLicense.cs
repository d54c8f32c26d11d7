/*
 * Draws a business licence's text fields onto a licence image with GDI+, and hands licence data to
 * external copy routines. The two Transfer methods pass the image, the licence record and the
 * authorization date parts to routines in ValviRa.Windows.COM and return whatever image those
 * routines produce; the vertical variant also passes a QR code image. InitShowTitle writes onto
 * the caller's image in place. It first formats the establishment date and uses the authorization
 * date to choose the wording of the type label. It then draws the fixed field labels and the
 * record's values at hard-coded pixel positions. Each row after the name moves down when the name
 * or the address needs a second line, and the address and representative labels depend on the
 * enterprise type string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.IO;
using ValviRa.Windows.COM;
using ValviRa.Windows.DataClass.DataAttributeClass;
using System.Drawing.Text;
using ValviRa.Windows.DataClass;
using log4net;
using ValviRa.Windows.CommonClass;
using System.Resources;

namespace BusinessLicense
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state and can be made in any
    /// order; the only thing they touch in common is the Image a caller passes in.
    /// </summary>
    public class CommonClass_BusinessLicense
    {
        /// <summary>
        /// 将二进制流转换为图片
        /// </summary>
        /// <param name="buffer">参数：二进制流</param>
        /// <returns></returns>
        private static Image ByteToImage(byte[] buffer)
        {
            // Decodes an encoded picture held in memory by wrapping the byte array in a
            // MemoryStream and reading it with Image.FromStream. A null buffer makes the
            // MemoryStream constructor throw ArgumentNullException. Bytes that are not a complete
            // image in a format GDI+ can decode make Image.FromStream throw ArgumentException.
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                ms.Position = 0;
                Image image = Image.FromStream(ms);
                ms.Close();
                return image;
            }
        }

        /// <summary>
        /// 转换为小水平表格制证图片
        /// </summary>
        /// <param name="pic"></param>
        /// <returns></returns>
        public static Image TransferComToImage(Image pic, ValviRa.Windows.DataClass.DataAttributeClass.licenseData licdata,string AuthYear,string AuthMonth,string AuthDay)
        {


            // Every argument goes unchanged to ImageCopy_COM.LicCopyToBitmap and its returned
            // image is handed straight back; nothing is checked or converted here, so null or
            // empty date parts reach that routine exactly as the caller supplied them.
            return ValviRa.Windows.COM.ImageCopy_COM.LicCopyToBitmap(pic, licdata, AuthYear, AuthMonth, AuthDay);
        }

        /// <summary>
        /// 转换小垂直表格制证图片
        /// </summary>
        /// <param name="pic"></param>
        /// <param name="licdata"></param>
        /// <param name="AuthYear"></param>
        /// <param name="AuthMonth"></param>
        /// <param name="AuthDay"></param>
        /// <returns></returns>
        public static Image TransferComToVertImage(Image pic, ValviRa.Windows.DataClass.DataAttributeClass.licenseData licdata, string AuthYear, string AuthMonth, string AuthDay,Image QRCodeImage)
        {

            // Same pass-through as the horizontal variant, but to
            // ImageCopy_COM.VerticalLicCopyToBitmap, with QRCodeImage appended as the last
            // argument; the argument order must keep matching that routine's parameter list.
            return ValviRa.Windows.COM.ImageCopy_COM.VerticalLicCopyToBitmap(pic, licdata, AuthYear, AuthMonth, AuthDay, QRCodeImage);
        }

        /// <summary>
        /// 初始化显示标题
        /// </summary>
        public static void InitShowTitle(ValviRa.Windows.DataClass.DataAttributeClass.licenseData licdata, Image image)
        {
            //成立日期
            string[] estDateParts = licdata.EstDate.Split('-');
            // Turns a dash-separated EstDate such as "YYYY-MM-DD" into "YYYY年MM月DD日" by taking
            // parts 0, 1 and 2 and putting the year, month and day characters after them. Parts
            // after the third are ignored. A value with fewer than two dashes throws
            // IndexOutOfRangeException before anything is drawn.
            string estDateText = estDateParts[0] + "年" + estDateParts[1] + "月" + estDateParts[2] + "日";
            // Kept untrimmed and compared below by exact, case-sensitive string equality, so a
            // value with surrounding spaces or any wording not listed falls through to the final
            // else branch of each label block.
            string EntTypeCode = licdata.EntTypeCode; //企业类型
            // Starts as true so that a missing or unparsable AuthDate, which is swallowed by the
            // catch below, still produces the new-style type label.
            bool isNewStyle = true; //用以区分是否为新版营业执照

            try
            {
                // DateTime.Parse reads the text using the current culture. A null AuthDate throws
                // ArgumentNullException and unrecognised text throws FormatException; both end in
                // the empty catch, leaving isNewStyle true.
                DateTime authDate = DateTime.Parse(licdata.AuthDate);
                // The cutoff is built at midnight, so any authorization time on the cutoff day
                // itself compares as equal or later and counts as new style.
                DateTime newStyleDate = new DateTime(2017, 10, 16);

                // CompareTo returns a negative number only when authDate is strictly earlier than
                // the cutoff, so only an older licence gets the four-character type label.
                if (authDate.CompareTo(newStyleDate) < 0) //发证日期早于2017年10月16号
                {
                    isNewStyle = false;
                }
                else //发证日期晚于2017年10月16号
                {
                    isNewStyle = true;
                }
            }
            catch (Exception)
            {

            }

            if (licdata == null)
            {
                return;
            }
            else
            {
                // Graphics.FromImage draws directly into the caller's image, so the method returns
                // nothing and the caller sees the text on the same object. GDI+ throws if the
                // image uses an indexed pixel format, so the caller must pass a non-indexed
                // bitmap.
                using (Graphics graphics = Graphics.FromImage(image))
                {
                #region

                //统一社会信用代码  
                graphics.DrawString("统一社会信用代码", new Font("", 10), new SolidBrush(Color.Black), new PointF(310, 298));

                // Each label is spread so that its first character sits at x=120 and its last at
                // x=228, and every value starts at x=251. A two-character label therefore uses
                // just those two columns. Labels with more characters fill in evenly spaced
                // columns between them.
                graphics.DrawString("名", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 347));
                graphics.DrawString("称", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 347));

                // Two independent tests set the vertical layout: a trimmed name longer than 21
                // characters and a trimmed address longer than 21 characters each push every later
                // row down 20 px. Traced through the four branches, the representative label lands
                // at y=452 when both are short, at 472 when one is long and at 492 when both are
                // long. The establishment-date label lands at 487, 507 or 527.
                if (licdata.EntName.Trim().Length>21) //若名称超过21个字
                {
                    // The first 21 characters are taken from the untrimmed name and drawn on the
                    // first name line at y=348.
                    graphics.DrawString(licdata.EntName.Substring(0,21),new Font("宋体",11), new SolidBrush(Color.Black), new PointF(251, 348));
                    graphics.DrawString(licdata.EntName.Substring(21, licdata.EntName.Trim().Length-21), new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 368));


                    // The authorization-date test above picks between the two-character and the
                    // four-character type label; the type value itself is drawn the same way in
                    // both cases.
                    if (isNewStyle==true)
                    {
                        
                        // New-style two-character label at the outer columns x=120 and x=228. The
                        // row sits at y=402, 20 px below the short-name position of 382.
                        graphics.DrawString("类", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 402));
                        graphics.DrawString("型", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 402));
                    }
                    else
                    {
                        // Old-style four-character label with 36 px between characters: 120, 156,
                        // 192, 228.
                        graphics.DrawString("主", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 402));//原始
                        graphics.DrawString("体", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 402));
                        graphics.DrawString("类", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 402));
                        graphics.DrawString("型", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 402));
                    }
                    // The type value is drawn at y=403, one pixel below its label, and this offset
                    // is kept for every value row.
                    graphics.DrawString(licdata.EntTypeCode, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 403));

                    // A trimmed address longer than 21 characters is drawn into a layout rectangle
                    // so GDI+ wraps it over several lines. The font size is then picked from its
                    // length.
                    if (licdata.Addr.Trim().Length>21)
                    {//分左右两部分
                        // For 22 to 41 trimmed characters the 11 pt font fits in a 305×50 box. A
                        // 30-character address, for example, takes this branch.
                        if (licdata.Addr.Trim().Length < 42) //若地址超过21个字
                        {
                            RectangleF r = new RectangleF(new PointF(251, 438), new SizeF(305, 50));
                            graphics.DrawString(licdata.Addr, new Font("宋体", 11), new SolidBrush(Color.Black), r);
                        }
                        else if (licdata.Addr.Length > 72)
                        {
                            // This test uses the untrimmed length, and anything over 72 characters
                            // drops to 9 pt in a slightly larger 310×55 box. An 80-character
                            // address ends up here.
                            RectangleF r = new RectangleF(new PointF(251, 438), new SizeF(310, 55));
                            graphics.DrawString(licdata.Addr, new Font("宋体", 9), new SolidBrush(Color.Black), r);
                        }
                        else
                        {
                            // What remains is a trimmed length of at least 42 with an untrimmed
                            // length of at most 72, drawn at 10 pt in the 305×50 box. A
                            // 50-character address takes this branch.
                            RectangleF r = new RectangleF(new PointF(251, 438), new SizeF(305, 50));
                            graphics.DrawString(licdata.Addr, new Font("宋体", 10), new SolidBrush(Color.Black), r);
                        }
                        //住所 经营场所
                        if (EntTypeCode == "有限责任公司" || EntTypeCode == "非公司企业法人" || EntTypeCode == "外商投资企业") //class 有限责任公司/非公司企业法人/外商投资企业
                        {
                            // The first type group uses a two-character address label at y=437
                            // and, below it, the five-character representative label.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));

                            // The five characters are spaced 27 px apart (120, 147, 174, 201,
                            // 228). The row is at y=492 because both the name and the address take
                            // two lines here.
                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 492));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 492));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 492));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 492));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 492));
                        }
                        else if (EntTypeCode == "有限责任分公司" || EntTypeCode == "营业企业" || EntTypeCode == "个人独资企业分支机构" || EntTypeCode == "合伙企业分支机构" || EntTypeCode == "外商投资企业分支机构" || EntTypeCode == "外商投资合伙企业分支机构")
                        {
                            // The branch-office group uses the four-character address label in
                            // place of the two-character one, at the same y=437.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 437));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 437));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));

                            // A three-character representative label puts its middle character at
                            // x=174, halfway between the outer columns.
                            graphics.DrawString("负", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 492));//原始
                            graphics.DrawString("责", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 492));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 492));

                        }
                        else if (EntTypeCode == "个人独资企业" || EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                        {
                            // Both partnership types and the sole-proprietorship type share the
                            // four-character address label. The representative label is chosen by
                            // the two inner tests, which between them cover each of the five type
                            // values exactly once.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 437));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 437));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));
                            if (EntTypeCode == "个人独资企业")
                            {
                                // The sole-proprietorship value gets a three-character investor
                                // label at columns 120, 174 and 228.
                                graphics.DrawString("投", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 492));//原始
                                graphics.DrawString("资", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 492));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 492));
                            }
                            if (EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                            {
                                // The other four values get a seven-character label spaced 18 px
                                // apart (120, 138, 156, 174, 192, 210, 228), which is the tightest
                                // spacing in the layout.
                                graphics.DrawString("执", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 492));//原始
                                graphics.DrawString("行", new Font("", 13), new SolidBrush(Color.Black), new PointF(138, 492));
                                graphics.DrawString("事", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 492));
                                graphics.DrawString("务", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 492));
                                graphics.DrawString("合", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 492));
                                graphics.DrawString("伙", new Font("", 13), new SolidBrush(Color.Black), new PointF(210, 492));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 492));
                            }
                           
                        }
                        else if (EntTypeCode == "个体")
                        {
                            // The individual-business value gets the four-character address label
                            // and a three-character operator label below it.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 437));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 437));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));

                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 492));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 492));
                            graphics.DrawString("者", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 492));
                        }
                        else
                        {
                            // Any type string not matched above, including a null one, gets the
                            // same labels as the first group.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));


                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 492));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 492));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 492));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 492));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 492));
                        }

                        // The representative name is drawn at y=495 whatever label was chosen
                        // above, three pixels below the label row at 492.
                        graphics.DrawString(licdata.LeRepName, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 495));

                        // The establishment-date label follows 35 px below the representative row,
                        // at y=527 in this long-name, long-address branch.
                        graphics.DrawString("成", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 527));//原始
                        graphics.DrawString("立", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 527));
                        graphics.DrawString("日", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 527));
                        graphics.DrawString("期", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 527));

                        // The date text built at the start of the method is drawn one pixel below
                        // its label.
                        graphics.DrawString(estDateText, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 528));
                    }
                    else
                    {

                        // A short address fits on one line, so it is drawn at a point rather than
                        // in a box. This is what keeps the rows below 20 px higher than in the
                        // wrapped-address branch.
                        graphics.DrawString(licdata.Addr, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 438));

                        //住所 经营场所
                        if (EntTypeCode == "有限责任公司" || EntTypeCode == "非公司企业法人" || EntTypeCode == "外商投资企业") //class 有限责任公司/非公司企业法人/外商投资企业
                        {
                            // Long name with short address: the address label stays at y=437, but
                            // the representative row moves up to 472.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));

                            // Five-character representative label at 27 px spacing, with the row
                            // at y=472.
                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 472));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 472));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }
                        else if (EntTypeCode == "有限责任分公司" || EntTypeCode == "营业企业" || EntTypeCode == "个人独资企业分支机构" || EntTypeCode == "合伙企业分支机构" || EntTypeCode == "外商投资企业分支机构" || EntTypeCode == "外商投资合伙企业分支机构")
                        {
                            // The branch-office labels use the same rows as above: address at
                            // y=437 and representative at y=472.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 437));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 437));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));

                            // A three-character label uses the outer columns plus x=174.
                            graphics.DrawString("负", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("责", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }
                        else if (EntTypeCode == "个人独资企业" || EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                        {
                            // Partnership and sole-proprietorship labels: exactly one of the two
                            // inner tests below matches.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 437));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 437));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));
                            if (EntTypeCode == "个人独资企业")
                            {
                                // The investor label sits on the y=472 row in this branch.
                                graphics.DrawString("投", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                                graphics.DrawString("资", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                            }
                            if (EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                            {
                                // The seven-character partner label sits on the y=472 row, 18 px
                                // between characters.
                                graphics.DrawString("执", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                                graphics.DrawString("行", new Font("", 13), new SolidBrush(Color.Black), new PointF(138, 472));
                                graphics.DrawString("事", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 472));
                                graphics.DrawString("务", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                                graphics.DrawString("合", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 472));
                                graphics.DrawString("伙", new Font("", 13), new SolidBrush(Color.Black), new PointF(210, 472));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                            }
                            
                        }
                        else if (EntTypeCode == "个体")
                        {
                            // The individual-business address label is drawn at y=437.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 437));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 437));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));

                            // The operator label is drawn at y=472.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("者", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }
                        else
                        {
                            // The fallback for unlisted type strings repeats the first group's
                            // labels.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 437));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 437));


                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 472));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 472));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }


                        // Representative value at y=475, three pixels below its label row.
                        graphics.DrawString(licdata.LeRepName, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 475));

                        // The date label moves to y=507 when exactly one of the name and the
                        // address wraps.
                        graphics.DrawString("成", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 507));//原始
                        graphics.DrawString("立", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 507));
                        graphics.DrawString("日", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 507));
                        graphics.DrawString("期", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 507));

                        // The formatted establishment date is drawn at y=508.
                        graphics.DrawString(estDateText, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 508));
                    }


                }
                else //若名称不超过21个字
                {
                    // A name of at most 21 trimmed characters is drawn whole on the single line at
                    // y=348, and the rows below start 20 px higher than in the two-line case.
                    graphics.DrawString(licdata.EntName, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 348));
                    

                    // Same old-style versus new-style label choice as the long-name branch, moved
                    // up to y=382.
                    if (isNewStyle == true)
                    {
                        // Two-character new-style type label at y=382.
                        graphics.DrawString("类", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 382));
                        graphics.DrawString("型", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 382));
                    }
                    else
                    {
                        // Four-character old-style type label at y=382, with 36 px spacing.
                        graphics.DrawString("主", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 382));//原始
                        graphics.DrawString("体", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 382));
                        graphics.DrawString("类", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 382));
                        graphics.DrawString("型", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 382));
                    }
                    // Type value at y=383.
                    graphics.DrawString(licdata.EntTypeCode, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 383));

                    // The same address-length tiers as in the long-name branch, with the box
                    // starting at y=418 instead of 438.
                    if (licdata.Addr.Trim().Length > 21)
                    {//分左右两部分
                        // Trimmed length 22 to 41: 11 pt in a 305×50 box.
                        if (licdata.Addr.Trim().Length < 42) //若地址超过21个字
                        {
                            RectangleF r = new RectangleF(new PointF(251, 418), new SizeF(305, 50));
                            graphics.DrawString(licdata.Addr, new Font("宋体", 11), new SolidBrush(Color.Black), r);
                        }
                        else if (licdata.Addr.Length > 72)
                        {
                            // Untrimmed length over 72: 9 pt in a 310×55 box.
                            RectangleF r = new RectangleF(new PointF(251, 418), new SizeF(310, 55));
                            graphics.DrawString(licdata.Addr, new Font("宋体", 9), new SolidBrush(Color.Black), r);
                        }
                        else
                        {
                            // Remaining lengths: 10 pt in a 305×50 box.
                            RectangleF r = new RectangleF(new PointF(251, 418), new SizeF(305, 50));
                            graphics.DrawString(licdata.Addr, new Font("宋体", 10), new SolidBrush(Color.Black), r);
                        }


                        //住所 经营场所
                        if (EntTypeCode == "有限责任公司" || EntTypeCode == "非公司企业法人" || EntTypeCode == "外商投资企业") //class 有限责任公司/非公司企业法人/外商投资企业
                        {
                            // Short name with wrapped address: the address label is at y=417 and
                            // the representative row at 472, because the extra address line takes
                            // up the 20 px saved by the single-line name.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));

                            // Five-character representative label on the y=472 row.
                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 472));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 472));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }
                        else if (EntTypeCode == "有限责任分公司" || EntTypeCode == "营业企业" || EntTypeCode == "个人独资企业分支机构" || EntTypeCode == "合伙企业分支机构" || EntTypeCode == "外商投资企业分支机构" || EntTypeCode == "外商投资合伙企业分支机构")
                        {
                            // The branch-office address label is drawn at y=417.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 417));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 417));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));

                            // The three-character representative label is drawn at y=472.
                            graphics.DrawString("负", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("责", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }
                        else if (EntTypeCode == "个人独资企业" || EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                        {
                            // The partnership and sole-proprietorship address label is drawn at
                            // y=417.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 417));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 417));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));
                            if (EntTypeCode == "个人独资企业")
                            {
                                // The investor label is drawn at y=472.
                                graphics.DrawString("投", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                                graphics.DrawString("资", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                            }
                            if (EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                            {
                                // The seven-character partner label is drawn at y=472.
                                graphics.DrawString("执", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                                graphics.DrawString("行", new Font("", 13), new SolidBrush(Color.Black), new PointF(138, 472));
                                graphics.DrawString("事", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 472));
                                graphics.DrawString("务", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                                graphics.DrawString("合", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 472));
                                graphics.DrawString("伙", new Font("", 13), new SolidBrush(Color.Black), new PointF(210, 472));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                            }
                            
                        }
                        else if (EntTypeCode == "个体")
                        {
                            // The individual-business address label is drawn at y=417.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 417));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 417));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));

                            // The operator label is drawn at y=472.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("者", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }
                        else
                        {
                            // The fallback labels here match the first group's.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));


                            // Five-character representative label at y=472 for the fallback type.
                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 472));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 472));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 472));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 472));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 472));
                        }

                        // Representative value at y=475.
                        graphics.DrawString(licdata.LeRepName, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 475));

                        // Date label at y=507, as in the other branches where exactly one field
                        // wraps.
                        graphics.DrawString("成", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 507));//原始
                        graphics.DrawString("立", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 507));
                        graphics.DrawString("日", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 507));
                        graphics.DrawString("期", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 507));

                        // Formatted establishment date at y=508.
                        graphics.DrawString(estDateText, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 508));
                    }
                    else
                    {

                        // Both the name and the address fit on one line, so this is the most
                        // compact layout, with the address drawn as a single 11 pt line at y=418.
                        graphics.DrawString(licdata.Addr, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 418));

                        //住所 经营场所
                        if (EntTypeCode == "有限责任公司" || EntTypeCode == "非公司企业法人" || EntTypeCode == "外商投资企业") //class 有限责任公司/非公司企业法人/外商投资企业
                        {
                            // The address label is at y=417 and the representative row moves up to
                            // 452.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));

                            // Five-character representative label at y=452.
                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 452));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 452));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 452));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 452));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 452));
                        }
                        else if (EntTypeCode == "有限责任分公司" || EntTypeCode == "营业企业" || EntTypeCode == "个人独资企业分支机构" || EntTypeCode == "合伙企业分支机构" || EntTypeCode == "外商投资企业分支机构" || EntTypeCode == "外商投资合伙企业分支机构")
                        {
                            // The branch-office address label is drawn at y=417.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 417));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 417));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));

                            // The three-character representative label is drawn at y=452.
                            graphics.DrawString("负", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 452));//原始
                            graphics.DrawString("责", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 452));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 452));
                        }
                        else if (EntTypeCode == "个人独资企业" || EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                        {
                            // The partnership and sole-proprietorship address label is drawn at
                            // y=417; one of the two inner tests draws the representative label.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 417));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 417));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));
                            if (EntTypeCode == "个人独资企业")
                            {
                                // The investor label is drawn at y=452.
                                graphics.DrawString("投", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 452));//原始
                                graphics.DrawString("资", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 452));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 452));
                            }
                            if (EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || EntTypeCode == "有限合伙" || EntTypeCode == "普通合伙")
                            {
                                // The seven-character partner label is drawn at y=452.
                                graphics.DrawString("执", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 452));//原始
                                graphics.DrawString("行", new Font("", 13), new SolidBrush(Color.Black), new PointF(138, 452));
                                graphics.DrawString("事", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 452));
                                graphics.DrawString("务", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 452));
                                graphics.DrawString("合", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 452));
                                graphics.DrawString("伙", new Font("", 13), new SolidBrush(Color.Black), new PointF(210, 452));
                                graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 452));
                            }
                           
                        }
                        else if (EntTypeCode == "个体")
                        {
                            // The individual-business address label is drawn at y=417.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 417));
                            graphics.DrawString("场", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 417));
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));

                            // The operator label is drawn at y=452.
                            graphics.DrawString("经", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 452));//原始
                            graphics.DrawString("营", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 452));
                            graphics.DrawString("者", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 452));
                        }
                        else
                        {
                            // Unlisted or null type strings fall back to the first group's labels.
                            graphics.DrawString("住", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 417));//原始
                            graphics.DrawString("所", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 417));


                            // Five-character representative label at y=452.
                            graphics.DrawString("法", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 452));//原始
                            graphics.DrawString("定", new Font("", 13), new SolidBrush(Color.Black), new PointF(147, 452));
                            graphics.DrawString("代", new Font("", 13), new SolidBrush(Color.Black), new PointF(174, 452));
                            graphics.DrawString("表", new Font("", 13), new SolidBrush(Color.Black), new PointF(201, 452));
                            graphics.DrawString("人", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 452));
                        }


                        // Representative value at y=455.
                        graphics.DrawString(licdata.LeRepName, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 455));

                        // The date label sits at its highest position, y=487, because neither
                        // field wraps.
                        graphics.DrawString("成", new Font("", 13), new SolidBrush(Color.Black), new PointF(120, 487));//原始
                        graphics.DrawString("立", new Font("", 13), new SolidBrush(Color.Black), new PointF(156, 487));
                        graphics.DrawString("日", new Font("", 13), new SolidBrush(Color.Black), new PointF(192, 487));
                        graphics.DrawString("期", new Font("", 13), new SolidBrush(Color.Black), new PointF(228, 487));

                        // Formatted establishment date at y=488, the last text drawn.
                        graphics.DrawString(estDateText, new Font("宋体", 11), new SolidBrush(Color.Black), new PointF(251, 488));
                    }
                }

                #endregion
                graphics.Dispose();
                }
            }

        }
    }
}
