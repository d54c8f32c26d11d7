/*
 * Shows one organisation's record on a fixed-size, borderless form laid over a background image,
 * and lets the user print it or close it. The constructor keeps two XML strings. Load parses them
 * through ReadXML into m_data and m_licdata and fills the labels, changing font sizes and the
 * layout when the text or dates call for it. Printing copies panel1 into a bitmap with the two
 * image buttons hidden and draws it on the page. The mouse handlers swap button images and drag
 * the window, and the P and Escape keys call the same handlers as the two buttons.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Printing;

using ValviRa.Windows.CommonClass;
using ValviRa.Windows.DataClass;
using DataAttributeClass = ValviRa.Windows.DataClass.DataAttributeClass;
using log4net;

namespace NORVOBEXElectronicCopy
{
    public partial class USCIForm : Form
    {
        /// <summary>
        /// Stays null until Load parses the code data; Load returns early while it is null, so the
        /// labels keep their designer text.
        /// </summary>
        DataAttributeClass.NORVOBEXCopyData m_data = null;
        /// <summary>
        /// Starts as an empty object rather than null, so Load can read USCI from it even when no
        /// license string was given or parsing failed.
        /// </summary>
        private DataAttributeClass.licenseData m_licdata = new DataAttributeClass.licenseData();
        public USCIForm(string codeCopydata,string licInfo)
        {
            InitializeComponent();
            m_codeCard = codeCopydata;
            m_licInfo = licInfo;
            // With OriginAtMargins set, the (10, 10) used in printDocument1_PrintPage is measured
            // from the page margins, not from the paper edge.
            printDocument1.OriginAtMargins = true; 
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these empty strings are always
        /// replaced by the constructor arguments.
        /// </summary>
        private string m_codeCard = "";
        private string m_licInfo = "";

        /// <summary>
        /// Maps the codes "1" to "9", "A", "B" and "C" to fixed display labels. Any other value,
        /// including null, is returned unchanged.
        /// </summary>
        private static string GetShow_JGLX(string jglx)
        {
            string result = null;
            if (jglx == "1")
            {
                result = "企业法人";
            }
            else if (jglx == "2")
            {
                result = "企业非法人";
            }
            else if (jglx == "3")
            {
                result = "事业法人";
            }
            else if (jglx == "4")
            {
                result = "事业非法人";
            }
            else if (jglx == "5")
            {
                result = "社团法人";
            }
            else if (jglx == "6")
            {
                result = "社团非法人";
            }
            else if (jglx == "7")
            {
                result = "机关法人";
            }
            else if (jglx == "8")
            {
                result = "机关非法人";
            }
            else if (jglx == "9")
            {
                result = "其它机构";
            }
            else if (jglx == "A")
            {
                result = "民办非企业";
            }
            else if (jglx == "B")
            {
                result = "个体工商户";
            }
            else if (jglx == "C")
            {
                result = "工会法人";
            }
            else
            {
                result = jglx;
            }
            return result;
        }

        public string GetJYQXString(string jyqx)
        {
            try
            {
                // Returns an empty string for null or empty input, for the two spellings of
                // 1900-01-01, and for any text Convert.ToDateTime cannot parse (caught below). An
                // empty result makes Load hide the date labels.
                if (string.IsNullOrEmpty(jyqx)) return "";
                if (jyqx == "1900-01-01" || jyqx == "1900-1-1") return "";
                DateTime dqrq = Convert.ToDateTime(jyqx);
                // Dates before 2099-01-01 are shown as given, while that date or any later one
                // gets the fixed text. For example, "2030-05-01" gives a positive day count and is
                // returned unchanged, and "2099-12-31" gives a negative count and returns the
                // fixed text.
                DateTime dtnow = Convert.ToDateTime("2099-01-01");
                TimeSpan ts = dtnow - dqrq;
                int cha = (int)ts.TotalDays;

                if (cha > 0)
                {
                    return jyqx;
                }
                return "永续经营";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Leaves the designer defaults on screen when the code data is empty, fails to parse or
        /// parses to null. An empty license or one that fails to parse leaves this form's m_licdata
        /// empty, so no unified credit code is shown.
        /// </summary>
        void USCIForm_Load(object sender, EventArgs e)
        {          
            //读取电子照照数据
            if (m_codeCard == null || m_codeCard == "")
                    return;
            ReadXML readXML = new ReadXML();
            try
            {
                m_data = readXML.GetNORVOBEXCopyXML(m_codeCard);
            }
            catch
            {
                return;
            }
            if (m_data == null)
                return;
            //读取证照许可数据
            if (m_licInfo != null && m_licInfo != "")
            {
                try
                {
                    ReadXML readXML_Lic = new ReadXML();
                    m_licdata = readXML_Lic.GetLicenseXML(m_licInfo) ?? new DataAttributeClass.licenseData();
                }
                catch { }
            }

            #region 显示数据

            usci.Text = m_licdata.USCI;
            jgdm.Text = m_data.JGDM;
            pzjg.Text = m_data.PZJGMC;
            // Names longer than 10 characters drop to 8pt so they fit the 159-pixel label.
            if (pzjg.Text.Length > 10)
            {
                pzjg.Font = new Font(pzjg.Font.FontFamily, 8, pzjg.Font.Style);
            }
            jgmc.Text = m_data.JGMC;
            // A 40-character name stays at 9pt, which is the designer size. A name of 45
            // characters drops to 8pt.
            if (jgmc.Text.Length > 35 && jgmc.Text.Length < 42)
                jgmc.Font = new Font(jgmc.Font.FontFamily, 9, jgmc.Font.Style);
            else if (jgmc.Text.Length >= 42)
                jgmc.Font = new Font(jgmc.Font.FontFamily, 8, jgmc.Font.Style);
            jgdz.Text = m_data.JGDZ;
            jglx.Text = GetShow_JGLX(m_data.JGLX);
            jgfr.Text = m_data.FDDBR;
            clsj.Text = m_data.ZCRQ;
            // With an empty currency value the fixed RMB suffix is used. Otherwise the currency
            // text goes in the brackets.
            if (m_data.HBZL.Length <= 0)
            {
                zczj.Text = m_data.ZCZJ + " 万元(人民币)";
            }
            else
            {
                zczj.Text = m_data.ZCZJ + " 万元(" + m_data.HBZL + ")";
            }
            string strZZYXQ = GetJYQXString(m_data.JYQX);
            // For JGLXDM "1" both date labels are always filled, even when strZZYXQ is empty. For
            // other types, an empty term switches to a layout without the date row.
            if (m_data.JGLXDM!="1")
            {
                if (strZZYXQ.Length <= 0)
                {
                    Assembly myAssembly = Assembly.GetEntryAssembly();
                    // The stream is read from the entry assembly, so the image has to be embedded
                    // in the executable that started the process.
                    System.IO.Stream fromStream = myAssembly.GetManifestResourceStream("NORVOBEXElectronicCopy.img.uscibk_NoJYQX.jpg");
                    Image myImage = Image.FromStream(fromStream);
                    panel1.BackgroundImage = myImage;
                    yyqx1.Text = "";
                    yyqx2.Text = "";
                    yyqx1.Hide();
                    yyqx2.Hide();
                    // Moves the scope label up from y 501 to y 476 and raises its height from 144
                    // to 169, so its bottom edge stays at 645 and it fills the row the hidden
                    // labels leave.
                    jyfw.Location = new Point(147,476);
                    jyfw.MinimumSize= new System.Drawing.Size(412, 169);
                    jyfw.MaximumSize = new System.Drawing.Size(412, 169);
                }
                else
                {
                    yyqx1.Text = m_data.ZCRQ;
                    yyqx2.Text = strZZYXQ;
                }
            }
            else
            {
                yyqx1.Text = m_data.ZCRQ;
                yyqx2.Text = strZZYXQ;
            }
            
            jyfw.Text = m_data.JYFW;
            #endregion
        }

        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The bitmap is disposed once it has been drawn, and a new one is captured for every
            // page.
            using (Bitmap bitmap = controlsToBitmap(panel1.Width, panel1.Height))
            {
                //打印時，使用計算的圖像注入到打印Graphics方法“
                e.Graphics.DrawImage(bitmap, 10, 10, bitmap.Width, bitmap.Height);
            }
        }

        /// <summary>
        /// 合并图片，打印控件
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        Bitmap controlsToBitmap(int width, int height)
        {
            // The two buttons are hidden before capture so they do not appear on the printout, and
            // they are shown again afterwards.
            Bitmap image = new Bitmap(width, height);
            PrintBtn.Visible = false;
            EscBtn.Visible = false;
            panel1.DrawToBitmap(image, new Rectangle(0, 0, width, height));
            // Mono 的 DrawToBitmap 只画面板本身，各字段标签逐个画到各自的位置
            if (Type.GetType("Mono.Runtime") != null)
            {
                using (Graphics g = Graphics.FromImage(image))
                {
                    foreach (Control c in panel1.Controls)
                    {
                        if (c.Visible)
                        {
                            // ResetTransform is needed because each TranslateTransform would
                            // otherwise add to the previous child's offset.
                            g.ResetTransform();
                            g.SetClip(c.Bounds);
                            g.TranslateTransform(c.Left, c.Top);
                            InvokePaint(c, new PaintEventArgs(g, new Rectangle(Point.Empty, c.Size)));
                        }
                    }
                }
            }
            PrintBtn.Visible = true;
            EscBtn.Visible = true;
            return image;
        }

        private void EscBtn_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void PrintBtn_MouseMove(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void PrintBtn_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void EscBtn_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void EscBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void EscBtn_MouseDown(object sender, MouseEventArgs e)
        {
            // Image.FromFile keeps its file open until the image is disposed, which is why the
            // image being replaced is disposed. The first swap disposes the image loaded from the
            // designer resources.
            Image image = Image.FromFile(ComClass.GetPath("\\img\\btnImg\\close1.png"));
            Image old = EscBtn.Image;
            EscBtn.Image = image;
            if (old != null) old.Dispose();//释放换下的图片和它的文件
        }

        private void EscBtn_MouseUp(object sender, MouseEventArgs e)
        {
            Image image = Image.FromFile(ComClass.GetPath("\\img\\btnImg\\close.png"));
            Image old = EscBtn.Image;
            EscBtn.Image = image;
            if (old != null) old.Dispose();//释放换下的图片和它的文件
        }

        private void PrintBtn_MouseDown(object sender, MouseEventArgs e)
        {
            Image image = Image.FromFile(ComClass.GetPath("\\img\\btnImg\\print1.png"));
            Image old = PrintBtn.Image;
            PrintBtn.Image = image;
            if (old != null) old.Dispose();//释放换下的图片和它的文件
        }

        private void PrintBtn_MouseUp(object sender, MouseEventArgs e)
        {
            Image image = Image.FromFile(ComClass.GetPath("\\img\\btnImg\\print.png"));
            Image old = PrintBtn.Image;
            PrintBtn.Image = image;
            if (old != null) old.Dispose();//释放换下的图片和它的文件
        }

        private void PrintBtn_Click(object sender, EventArgs e)
        {
            // The print dialog and the print call share printDocument1, so the printer chosen in
            // the dialog is the one Print uses.
            printDialog1.Document = this.printDocument1;
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    printDocument1.PrintPage += new PrintPageEventHandler
                   (printDocument1_PrintPage);
                    //打印类型          
                    printDocument1.DefaultPageSettings.Landscape = false;
                    printDocument1.Print();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(typeof(USCIForm), "打印：" + ex.Message);
                    MessageBox.Show(ex.Message);
                    // After showing the error, the job is ended on the document's print
                    // controller.
                    printDocument1.PrintController.OnEndPrint(this.printDocument1, new PrintEventArgs());
                }
            }
            
        }
        /// <summary>
        /// Drag state shared by the panel's MouseDown, MouseMove and MouseUp. formPoint holds the
        /// negative offset from the cursor to the window's top-left corner.
        /// </summary>
        bool formMove = false;
        Point formPoint;
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (formMove)//窗体可以拖动时
            {
                //窗体坐标=鼠标坐标+窗体坐标与原始鼠标坐标之间的差距 
                Point newPoint = Control.MousePosition; //获取鼠标坐标 
                // For example, pressing at e = (100, 50) with a frame border of 4 by 4 and a
                // caption of 23 stores (-104, -77). With the cursor at screen (600, 400), the
                // window moves to (496, 323).
                newPoint.Offset(formPoint.X, formPoint.Y);  //相对偏移量 
                this.Location = newPoint;//移动窗体 
            }
        }

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            formPoint = new Point();//记录窗体和鼠标之间的原始坐标 
            //判断鼠标左键是否按下 
            if (e.Button == MouseButtons.Left)
            {
                int xOffset;
                int yOffset;

                xOffset = -e.X - SystemInformation.FrameBorderSize.Width; //记录横向偏移的位置

                //y轴绝对偏移量=－y - 窗体标题栏 - 窗体边框位置
                yOffset = -e.Y - SystemInformation.CaptionHeight - SystemInformation.FrameBorderSize.Height; //记录纵向偏移

                formPoint = new Point(xOffset, yOffset); //记录窗体和鼠标之间的原始坐标
                formMove = true;
            }
        }

        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Dragging stops only when the left button is released, and release of other
                // buttons is ignored.
                formMove = false;
            }
        }

        private void USCIForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // P runs the same path as a click on the print button, including the printer
                // dialog.
                case Keys.P://响应P键
                    PrintBtn_Click(this, System.EventArgs.Empty);  
                    break;
                case Keys.Escape://响应Esc
                    EscBtn_Click(this, System.EventArgs.Empty);
                    break;
                default:
                    break;
            }
        }
    }
}
