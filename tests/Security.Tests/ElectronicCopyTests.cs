/*
 * Checks USCIForm, which is built from an organisation-code record string and a business-licence
 * XML string. The tests cover the field labels it shows, the case where no licence can be read,
 * the printed page, and closing on Escape. Copy builds the record as 46 positional elements F0 to
 * F45, and Licence supplies a minimal licence that carries the unified code. This lets each test
 * change only the name, term or licence it is about. Printing is checked by drawing onto a bitmap
 * and counting dark pixels inside chosen rectangles.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NORVOBEXElectronicCopy;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// 006 组织机构代码电子副本窗口：显示、打印页面、Esc 关闭。
    /// </summary>
    public class ElectronicCopyTests
    {
        /// <summary>
        /// EntRegNO and USCI hold the same 18-character code, and the usci label is expected to
        /// show it.
        /// </summary>
        private const string Licence =
            "<BusinessLicence><BaseInfo><EntRegNO>91440300MA5D00001A</EntRegNO><USCI>91440300MA5D00001A</USCI>" +
            "</BaseInfo><Signature><SignatureValue>c2ln</SignatureValue></Signature></BusinessLicence>";

        /// <summary>按位置排列的 46 个字段，未给出的字段为空</summary>
        private static string Copy(string jgmc, string jyqx)
        {
            // Entries that are never set stay null and concatenate as empty text. For example,
            // index 2 becomes <F2></F2>.
            string[] f = new string[46];
            f[0] = "MA5D00001";
            f[1] = jgmc;
            f[3] = "1";
            f[4] = "1";
            f[9] = "陈志明";
            f[17] = "计算机软硬件的技术开发";
            // F21 "1000" and F23 "人民币" are expected to come back together in zczj as "1000
            // 万元(人民币)".
            f[21] = "1000";
            f[23] = "人民币";
            f[29] = "深圳市市场监督管理局";
            // F43 is expected in yyqx1 unchanged. F44, the term end, is passed in by each test.
            f[43] = "2016-03-18";
            f[44] = jyqx;
            StringBuilder sb = new StringBuilder("<OrgCode>");
            for (int i = 0; i < f.Length; i++)
            {
                sb.Append("<F" + i + ">" + f[i] + "</F" + i + ">");
            }
            return sb.Append("</OrgCode>").ToString();
        }

        /// <summary>
        /// Makes the protected OnKeyDown callable, so a test can deliver a key press directly to
        /// the form.
        /// </summary>
        private class KeyForm : USCIForm
        {
            public KeyForm(string copy, string lic) : base(copy, lic) { }
            public void Press(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
        }

        private static string Text(Form form, string name)
        {
            return form.Controls.Find(name, true)[0].Text;
        }

        [Fact]
        public void USCIForm_ShowsRecordWithPerpetualTermAndSmallFontForLongName()
        {
            // A 45-character name, for which the test expects jgmc's font to be 8 points.
            string longName = new string('深', 45);
            using (USCIForm form = new USCIForm(Copy(longName, "2099-12-31"), Licence))
            {
                form.Show();
                Assert.Equal("91440300MA5D00001A", Text(form, "usci"));
                Assert.Equal("企业法人", Text(form, "jglx"));
                Assert.Equal("1000 万元(人民币)", Text(form, "zczj"));
                Assert.Equal("2016-03-18", Text(form, "yyqx1"));
                // A term end of 2099-12-31 must be shown as 永续经营 instead of the date.
                Assert.Equal("永续经营", Text(form, "yyqx2"));
                Assert.Equal(8, form.Controls.Find("jgmc", true)[0].Font.Size);
            }
        }

        [Fact]
        public void USCIForm_WithoutAReadableLicenceShowsNoCodeOfAnEarlierForm()
        {
            // A first form is built with a readable licence and kept shown, so the later forms can
            // be checked not to show its code.
            using (USCIForm first = new USCIForm(Copy("深圳市示例科技有限公司", "2030-05-01"), Licence))
            using (UiHelper ui = new UiHelper())
            {
                first.Show();
                // 空执照与读不出的执照（ReadXML 提示出错并返回 null）
                foreach (string lic in new string[] { "", "<Other/>" })
                {
                    using (USCIForm form = new USCIForm(Copy("深圳市示例商行", "2030-05-01"), lic))
                    {
                        form.Show();
                        // usci must be empty rather than carrying the first form's
                        // 91440300MA5D00001A, while jgmc still comes from the new record.
                        Assert.Equal("", Text(form, "usci"));
                        Assert.Equal("深圳市示例商行", Text(form, "jgmc"));
                    }
                }
            }
        }

        [Fact]
        public void USCIForm_PrintPageDrawsTheFieldsWithoutTheButtons()
        {
            using (USCIForm form = new USCIForm(Copy("深圳市示例科技有限公司", "2030-05-01"), Licence))
            using (Bitmap page = new Bitmap(700, 800))
            {
                form.Show();
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    // Both the page bounds and the margin bounds cover the whole 700×800 bitmap.
                    PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(0, 0, 700, 800), new Rectangle(0, 0, 700, 800), new PageSettings());
                    // The handler is private, so it is called by reflection with the form as the
                    // sender.
                    typeof(USCIForm).GetMethod("printDocument1_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { form, e });
                }
                // 字段在面板的 (147,245) 起，打印偏移 (10,10)；按钮在 (187,694) 起
                Assert.True(Dark(page, new Rectangle(157, 255, 400, 260)) > 200);
                // The button area must have no dark pixel at all, yet PrintBtn must still be
                // visible on the form afterwards.
                Assert.Equal(0, Dark(page, new Rectangle(197, 704, 240, 26)));
                Assert.True(form.Controls.Find("PrintBtn", true)[0].Visible);
            }
        }

        private static int Dark(Bitmap bmp, Rectangle r)
        {
            int n = 0;
            for (int x = r.Left; x < r.Right; x++)
            {
                for (int y = r.Top; y < r.Bottom; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // A pixel counts as dark when R+G+B is below 300. White sums to 765, so a
                    // cleared area counts 0.
                    n += c.R + c.G + c.B < 300 ? 1 : 0;
                }
            }
            return n;
        }

        [Fact]
        public void USCIForm_EscapeClosesTheWindow()
        {
            // The form is not in a using block because its disposal is what the test checks. A
            // form shown with Show is disposed when it is closed.
            KeyForm form = new KeyForm(Copy("深圳市示例科技有限公司", "2030-05-01"), Licence);
            form.Show();
            form.Press(Keys.Escape);
            Assert.True(form.IsDisposed);
        }
    }
}
