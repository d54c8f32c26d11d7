/*
 * Draws printed-certificate text and images onto a background image supplied by the caller, then
 * returns that same image. LicCopyToBitmap writes licence fields at fixed pixel positions, and the
 * layout is chosen by the text in EntTypeCode2. CodeCopyToBitmap writes an organisation-code
 * certificate: the code digits, a wrapped name, a type line, an address, a date range, a QR image
 * and up to three annual-inspection stamps. The number of stamps comes from getNianJian.
 * GetShow_JGLX and GetShow_JGLXDM translate between type codes and type names, and SplitDateTime
 * breaks "y-m-d" strings into parts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.DataClass.DataAttributeClass;

namespace NORVOBEXCom.ImageCopy
{
    /// <summary>
    /// Stateless holder of static drawing helpers; each call draws on the image it is given and
    /// disposes its own Graphics.
    /// </summary>
    class ImageCopy_COM
    {
        /// <summary>
        /// 制作执照图片
        /// </summary>
        /// <param name="myImage">打印背景图</param>
        /// <param name="licdata">执照数据</param>
        public static Image LicCopyToBitmap(Image myImage, licenseData licdata, string AuthYear, string AuthMonth, string AuthDay)
        {
            // picture is the same object as myImage, so the text is drawn onto the caller's image
            // and that same image is returned.
            Image picture = myImage;
            // Graphics.FromImage throws for indexed-pixel-format images, so the background must be
            // a non-indexed bitmap; g is disposed at the end of the method.
            Graphics g = Graphics.FromImage(myImage);

            //编号
            g.DrawString(licdata.EntRegNO, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(847, 334));

            // The establishment date is converted once here so that every layout branch below
            // draws the same string as its last field.
            DateConvert dateConvert = new DateConvert();
            string estdate = dateConvert.Baodate2Chinese(licdata.EstDate);

            // The branches differ only in the y coordinates of the lines, by a few pixels; any
            // EntTypeCode2 that matches none of the listed strings falls through to the final else
            // layout.
            if (licdata.EntTypeCode2 == "有限责任公司" || licdata.EntTypeCode2 == "非公司企业法人" || licdata.EntTypeCode2 == "外商投资企业")
            {
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 375));
                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));
                // Addresses longer than 42 characters are split after character 35 onto two lines;
                // a 50-character address prints 35 characters at y 450 and 15 at y 470, and one of
                // 42 or fewer prints whole on a single line.
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 450));
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 470));

                }
                else
                {                   
                    // A one-line address goes at y 462, between the two y values used for a split
                    // address, so it sits in the same box.
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 462));
                }
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 503));
                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 544));
            }
            else if (licdata.EntTypeCode2 == "有限责任分公司" || licdata.EntTypeCode2 == "营业企业" || licdata.EntTypeCode2 == "个人独资企业分支机构" || licdata.EntTypeCode2 == "合伙企业分支机构" || licdata.EntTypeCode2 == "外商投资企业分支机构" || licdata.EntTypeCode2 == "外商投资合伙企业分支机构")
            {
                // Same fields as the first group, with the name and address drawn a pixel or two
                // higher.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 374));
                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));

                }
                else
                {
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 459));
                }

                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 501));
                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 540));
            }
            else if (licdata.EntTypeCode2 == "个人独资企业" || licdata.EntTypeCode2 == "合伙企业" || licdata.EntTypeCode2 == "外商投资合伙企业")
            {
                // These coordinates are identical to the final else layout.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 374));
                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));

                }
                else
                {
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 458));
                }
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 501));
                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 540));
            }
            else if (licdata.EntTypeCode2 == "个体")
            {
                // Sole traders get no EntTypeCode line, and their name is drawn at y 414, close to
                // where the other layouts put the type.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 414));
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));

                }
                else
                {
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 458));
                }
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 504));
                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 546));
            }
            else
            {
                // Fallback layout for any unlisted EntTypeCode2; it needs Addr to be non-null like
                // the other branches.
                g.DrawString(licdata.EntName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 374));
                g.DrawString(licdata.EntTypeCode, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 417));
                if (licdata.Addr.Length > 42)
                {
                    g.DrawString(licdata.Addr.Substring(0, 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 448));
                    g.DrawString(licdata.Addr.Substring(35, licdata.Addr.Length - 35), new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 468));

                }
                else
                {
                    g.DrawString(licdata.Addr, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 458));
                }
                g.DrawString(licdata.LeRepName, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 501));
                g.DrawString(estdate, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(410, 540));
            }

            //发证机关
            g.DrawString("示例发证单位", new Font("黑体", 21), new SolidBrush(Color.Black), new PointF(870, 645));
            //年，日，月
            g.DrawString(AuthYear, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(810, 735));
            // A two-digit month is moved 20 pixels left so its last digit ends near a single
            // digit's position; any month whose length is neither 1 nor 2, including empty, is not
            // drawn.
            if (AuthMonth.Length == 1)
            {
                g.DrawString(AuthMonth, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(939, 735));
            }
            else if (AuthMonth.Length == 2)
            {
                g.DrawString(AuthMonth, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(919, 735));
            }
           
            // The day is handled the same way for lengths 1, 2 and 3, with x at 1002, 992 and 981;
            // any other length draws nothing.
            if (AuthDay.Length == 1)
            {
                g.DrawString(AuthDay, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(1002, 735));
            }
            else if (AuthDay.Length == 2)
            {
                g.DrawString(AuthDay, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(992, 735));
            }
            else if (AuthDay.Length == 3)
            {
                g.DrawString(AuthDay, new Font("黑体", 19), new SolidBrush(Color.Black), new PointF(981, 735));
            }
            // Disposing g releases only the drawing surface; the image stays valid and is
            // returned.
            g.Dispose();
            return picture;
        }
        /// <summary>
        /// 制作组织机构代码证图片
        /// </summary>
        /// <param name="myImage">打印背景图</param>
        /// <param name="codeImage">二维码图片</param>
        /// <param name="codeCopyData">组织机构代码数据</param>
        public static Image CodeCopyToBitmap(Image myImage, NORVOBEXCopyData codeCopyData, Image codeImage, 
            string tip1, string tip2, string tip3, Image nianjian1_Image,Image nianjian2_Image,Image nianjian3_Image,
            int nianjianImageWidth, int nianjianImageHeight, string nianjian1,string nianjian2, string nianjian3) 
        {
            // picture is the same object as myImage, so everything is drawn onto the caller's image
            // and that same image is returned.
            Image picture = myImage;
            // JGDM must hold at least 9 characters or Substring throws; "123456789" becomes
            // "12345678-9".
            Graphics g = Graphics.FromImage(myImage);
            //组织机构代码显示格式变换
            string jgdm = codeCopyData.JGDM;
            //添加横线
            jgdm = jgdm.Substring(0, 8) + "-" + jgdm.Substring(8, 1);
            // Each character is drawn separately 20 pixels apart starting at x 135, giving fixed
            // spacing; the hyphen at index 8 lands at x 295.
            for (int i = 0; i < jgdm.Length; i++)
            {
                //画组织机构代码
                g.DrawString(jgdm[i].ToString(), new Font("OCR-B-10 BT", 16, FontStyle.Bold), new SolidBrush(Color.Black),
                          135 + 20 * i, 155);

            }

            //机构名称转换显示
            int nameLength = codeCopyData.JGMC.Length;
            //一行最大数
            int nameLineLength = 15;
            // Names wrap at 15 characters, 20 pixels per line from y 245; a 40-character name
            // gives nameLines 2, full lines at y 245 and 265 and the last 10 characters at 285; a
            // 30-character name ends by drawing an empty string at 285.
            if (nameLength > nameLineLength)
            {
                int nameLines = nameLength / nameLineLength;
                for (int i = 0; i < nameLines; i++)
                {
                    g.DrawString(codeCopyData.JGMC.Substring(nameLineLength * i, nameLineLength), new Font("宋体", 14), new SolidBrush(Color.Black),
                          140, 245 + (20 * i));

                }
                g.DrawString(codeCopyData.JGMC.Substring(nameLineLength * nameLines, nameLength - nameLineLength * nameLines), new Font("宋体", 14), new SolidBrush(Color.Black),
                         140, 245 + (20 * nameLines));
            }
            else
            {
                g.DrawString(codeCopyData.JGMC, new Font("宋体", 14), new SolidBrush(Color.Black),
                         140, 245);
            }

            //机构类型与法人名称显示   注意法人名称
            string jglxshow = GetShow_JGLX(codeCopyData.JGLX.Trim());
            // JGLXDM is passed through the name-to-code map, so a value that is already a code
            // such as "1" comes back unchanged and works in the test below.
            string jglxdmshow = GetShow_JGLXDM(codeCopyData.JGLXDM.Trim());
            string jglxfddbr = "";
            // Codes 1, 3, 5, 7, A and C get the legal-representative label; every other result,
            // including an unmapped pass-through value, gets the person-in-charge label.
            if (jglxdmshow == "1" || jglxdmshow == "3" || jglxdmshow == "5" || jglxdmshow == "7" ||jglxdmshow=="A" ||jglxdmshow=="C")
            {
                jglxfddbr = jglxshow + "（法定代表人：" + codeCopyData.FDDBR + "）";
            }
            else
            {
                jglxfddbr = jglxshow + "（负责人：" + codeCopyData.FDDBR + "）";
            }

            // Unlike the name, the type text always goes through the loop: under 15 characters
            // gives typeLines 0 and the whole text is drawn at y 315.
            int typeLength = jglxfddbr.Length;
            //一行最大数
            int typeLineLength = 15;
            int typeLines = typeLength / typeLineLength;
            for (int i = 0; i < typeLines; i++)
            {
                g.DrawString(jglxfddbr.Substring(typeLineLength * i, typeLineLength), new Font("宋体", 14), new SolidBrush(Color.Black),
                        140, 315 + (20 * i));
            }
            g.DrawString(jglxfddbr.Substring(typeLineLength * typeLines, typeLength - typeLineLength * typeLines), new Font("宋体", 14), new SolidBrush(Color.Black),
                         140, 315 + (20 * typeLines));

           
            


            //机构地址显示
            int addrLength = codeCopyData.JGDZ.Length;
            //一行最大数
            int addrLineLength = 19;
            // Addresses wrap at 19 characters in a smaller 12-point font from y 360; a
            // 45-character address prints 19, 19 and 7 characters at y 360, 380 and 400.
            int addrLines = addrLength / addrLineLength;
            for (int i = 0; i < addrLines; i++)
            {
                g.DrawString(codeCopyData.JGDZ.Substring(addrLineLength * i, addrLineLength), new Font("宋体", 12), new SolidBrush(Color.Black),
                        140, 360 + (20 * i));
            }
            g.DrawString(codeCopyData.JGDZ.Substring(addrLineLength * addrLines, addrLength - addrLineLength * addrLines), new Font("宋体", 12), new SolidBrush(Color.Black),
                         140, 360 + (20 * addrLines));

            //时间显示
            //起始日期和终止日期转换
            // Dates must be "y-m-d" with at least three parts. The parts are copied as given, so
            // "2010-02-10" prints as "自2010年02月10日" with its zero kept.
            string[] bzrqs = codeCopyData.BZRQ.Split('-');
            string bzrq_year = bzrqs[0];
            string bzrq_month = bzrqs[1];
            string bzrq_day = bzrqs[2];
            string bzrqresult = "自" + bzrq_year + "年" + bzrq_month + "月" + bzrq_day + "日";

            // ZFRQ has the same three-part requirement as BZRQ; fewer than three parts throws
            // IndexOutOfRangeException.
            string[] zfrqs = codeCopyData.ZFRQ.Split('-');
            string zfrq_year = zfrqs[0];
            string zfrq_month = zfrqs[1];
            // zfrq_month is reused below as the annual-inspection month.
            string zfrq_day = zfrqs[2];
            string zfrqresult = "至" + zfrq_year + "年" + zfrq_month + "月" + zfrq_day + "日";

            g.DrawString(bzrqresult, new Font("宋体", 14), new SolidBrush(Color.Black),
                         140, 430);
            g.DrawString(zfrqresult, new Font("宋体", 14), new SolidBrush(Color.Black),
                        140, 450);
            //颁发单位显示
            g.DrawString(codeCopyData.BFDWMC, new Font("宋体", 14), new SolidBrush(Color.Black),
                       140, 477);
            //证书编号显示
            g.DrawString(codeCopyData.ZSLSH, new Font("宋体", 14), new SolidBrush(Color.Black),
                       140, 520);
            //年检月份显示
            g.DrawString(zfrq_month + "月", new Font("宋体", 14), new SolidBrush(Color.Black),
                        560, 370);
            //小标题2
            g.DrawString(tip1, new Font("宋体", 14), new SolidBrush(Color.Black),
                       470, 370);
            //小标题3
            g.DrawString(tip2, new Font("宋体", 14), new SolidBrush(Color.Black),
                       590, 370);
            //小标题4
            g.DrawString(tip3, new Font("宋体", 14), new SolidBrush(Color.Black),
                       470, 390);
            //制作二维码(只有组织机构代码有二维码)
            Rectangle rect = new Rectangle(135, 175, codeImage.Width, codeImage.Height);
            // The QR image is drawn at its own pixel size with its top-left at (135, 175), under
            // the code digits.
            g.DrawImage(codeImage, rect);


           

            //生成年检小图标
            int nianjianCount = getNianJian(codeCopyData.BZRQ, codeCopyData.ZFRQ, codeCopyData.NJRQ, codeCopyData.NJQX);

            // getNianJian gives a year offset, and offsets 1, 2 and 3 draw one, two or three
            // stamps; any other value draws none. For example, an offset of 2 gives nianjianCount
            // - 1 == 1, so two stamps are drawn.
            if (nianjianCount - 1 == 0)
            {
                // Each stamp is drawn 4 pixels narrower and 7 pixels shorter than the size passed
                // in; stamps sit 75 pixels apart at x 485, 560 and 635, with their label text 17
                // pixels right of each.
                Rectangle recTip1 = new Rectangle(485, 446, nianjianImageWidth - 4, nianjianImageHeight-7);
                g.DrawImage(nianjian1_Image, recTip1);
                g.DrawString(nianjian1, new Font("宋体", 10), new SolidBrush(Color.Black),502, 475);

            }
            else if (nianjianCount - 1 == 1)
            {
                Rectangle recTip1 = new Rectangle(485, 446, nianjianImageWidth - 4, nianjianImageHeight-7);
                g.DrawImage(nianjian1_Image, recTip1);
                g.DrawString(nianjian1, new Font("宋体", 10), new SolidBrush(Color.Black),502, 475);
                Rectangle recTip2 = new Rectangle(560, 446, nianjianImageWidth - 4, nianjianImageHeight-7);
                g.DrawImage(nianjian2_Image, recTip2);
                g.DrawString(nianjian2, new Font("宋体", 10), new SolidBrush(Color.Black),577, 475);
            }
            else if (nianjianCount - 1 == 2)
            {
                Rectangle recTip1 = new Rectangle(485, 446, nianjianImageWidth - 4, nianjianImageHeight-7);
                g.DrawImage(nianjian1_Image, recTip1);
                g.DrawString(nianjian1, new Font("宋体", 10), new SolidBrush(Color.Black),502, 475);
                Rectangle recTip2 = new Rectangle(560, 446, nianjianImageWidth - 4, nianjianImageHeight-7);
                g.DrawImage(nianjian2_Image, recTip2);
                g.DrawString(nianjian2, new Font("宋体", 10), new SolidBrush(Color.Black),577, 475);
                Rectangle recTip3 = new Rectangle(635, 446, nianjianImageWidth - 4, nianjianImageHeight-7);
                g.DrawImage(nianjian3_Image, recTip3);
                g.DrawString(nianjian3, new Font("宋体", 10), new SolidBrush(Color.Black),652, 475);
            }
            // Disposing g after all drawing leaves the returned image intact.
            g.Dispose();

            return picture;
        }
        /// <summary>
        ///转换机构类型
        /// </summary>
        /// <param name="jglx">1,2,3,4,5,6,7,8,9,A,B,C</param>
        /// <returns></returns>
        private static string GetShow_JGLX(string  jglx)
        {
            string jglxshow = null;
            // Maps a one-character type code to its printed name; code "4" yields an empty name,
            // and any unknown code is returned unchanged, so the printed type line then shows the
            // raw value.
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
                jglxshow = jglx;     
            }
            return jglxshow;
        }

        /// <summary>
        ///转换机构类型代码
        /// </summary>
        /// <param name="jglxdm">企业法人、事业单位、社团法人等</param>
        /// <returns></returns>
        private static string GetShow_JGLXDM(string  jglxdm)
        {
            string  jglxdmshow = null;
            // Reverse of GetShow_JGLX for names; no name maps to "4", and an unknown name is
            // returned unchanged.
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
            else if(jglxdm=="其它机构")
            {
                jglxdmshow="9";
            }
            else
            {
                jglxdmshow = jglxdm;  
            }
            return jglxdmshow;
        }
        /// <param name="BZRQ">发证日期</param>
        /// <param name="ZFRQ">终止日期</param>
        /// <param name="NJRQ">年检日期</param>
        /// <param name="NJQX">组织机构代码限期修改表中的年度数据</param>
        /// <returns></returns>
        private static int getNianJian(string BZRQ, string ZFRQ, string NJRQ, string NJQX)
        {
            // All three dates must be "y-m-d" strings with numeric years, or SplitDateTime or
            // Convert.ToInt32 throws.
            string[] bzrq = SplitDateTime(BZRQ);
            string bzrq_year = bzrq[0];
            string bzrq_month = bzrq[1];

            string[] njqx = SplitDateTime(NJQX);
            string njqx_year = njqx[0];
            string njqx_month = njqx[1];
          

            string[] njrq = SplitDateTime(NJRQ);
            string njrq_year = njrq[0];
           

            int njYear = 0;
           
             // Compares the raw strings, so the same date written differently, such as "2012-1-5"
             // against "2012-01-05", takes the else branch.
             if(NJQX.Equals(ZFRQ))  //相等表示年检数据库插入的是下一次年检月份
             {
               if(Convert.ToInt32(njqx_year)- Convert.ToInt32(njrq_year)==2)//上次年检 2009-02-10  这次就显示2010-2012之间的
               {
                   njYear = Convert.ToInt32(njrq_year) + 1;
               }
               else
               {
                  njYear = Convert.ToInt32(njrq_year); 
               }
             }
             else    //不等于表示年检数据库修改的上次年检的月份
             {
                 // Example: BZRQ "2009-12-01" and NJQX "2012-01-15" give njYear 2010; any other
                 // month pair with NJQX in 2012 gives 2011.
                 if (bzrq_month == "12" && njqx_month == "01")
                 {
                     njYear = Convert.ToInt32(njqx_year) - 2;
                 }
                 else
                 {
                     njYear = Convert.ToInt32(njqx_year) - 1;
                 }
             }
          
            // Years since issue; for example, njYear 2011 with an issue year of 2009 returns 2,
            // which the caller turns into two stamps.
            return njYear - Convert.ToInt32(bzrq_year);
        }
        //根据日期分开年月日
        private static string[] SplitDateTime(string datetime)
        {
            // Fails with IndexOutOfRangeException when the string has fewer than two hyphens; the
            // full split array is returned, so extra parts pass through.
            string[] datetimes = datetime.Split('-');
            string year = datetimes[0];
            string month = datetimes[1];
            string day = datetimes[2];
            return datetimes;
        }
    }
}
