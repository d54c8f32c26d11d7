using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.DataClass.DataAttributeClass;

namespace BusinessLicense
{
    /// <summary>
    /// 统一社会信用代码营业执照（竖版）：显示、打印、导出、查看详情
    /// </summary>
    public partial class RectangleLicense : Form
    {
        private static int intWidth = 0;                        //纸张宽
        private static int intHeight = 0;                       //纸张高
        private bool formMove = false;                          //记录窗体的移动状态
        private Point formPoint;                                //记录窗体位置
        System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
        private const string ShowPicPath = "BusinessLicense.img.display.vertical_show.jpg";     //显示底图
        private const string CopyPicPath = "BusinessLicense.img.licCopyImg.vertical.jpg";       //打印导出底图
        private string BLCode = null;                           //营业执照信息
        private licenseData licdata = null;                     //证照信息

        public RectangleLicense(string licenceXml)
        {
            InitializeComponent();
            BLCode = licenceXml;
        }

        #region 窗体Load事件
        private void RectangleLicense_Load(object sender, EventArgs e)
        {
            InitShowPic();
            setLableBackGround();
            Show(BLCode);
        }

        //初始化加载图片
        private void InitShowPic()
        {
            // 复制为32位位图，标题直接画在这张图上
            using (Image showPic = Image.FromStream(asm.GetManifestResourceStream(ShowPicPath)))
            {
                pictureBox1.BackgroundImage = new Bitmap(showPic);
            }
            this.Icon = new Icon(ComClass.GetPath("\\img\\市局徽标.ico"));
            this.btn_Print.BackgroundImage = new Bitmap(ComClass.GetPath("\\img\\btnImg\\print1.png"));
            this.btn_Export.BackgroundImage = new Bitmap(ComClass.GetPath("\\img\\btnImg\\daochu1.png"));
            this.btn_DetailedInfor.BackgroundImage = new Bitmap(ComClass.GetPath("\\img\\btnImg\\detail1.png"));
            this.btn_Closed.BackgroundImage = new Bitmap(ComClass.GetPath("\\img\\btnImg\\close1.png"));
        }

        //把Lable和二维码放在Picture上形成透明
        private void setLableBackGround()
        {
            pictureBox1.Controls.Add(USCI_lable);
            pictureBox1.Controls.Add(AuthYear_lable);
            pictureBox1.Controls.Add(AuthMonth_lable);
            pictureBox1.Controls.Add(AuthDay_lable);
            pictureBox1.Controls.Add(QRCode_pictureBox);
        }
        #endregion

        #region 将营业执照信息显示到界面
        /// <summary>
        /// 读取竖版执照XML，在底图上写标题和内容，填入统一社会信用代码、发照日期和二维码
        /// </summary>
        private void Show(string licInfo)
        {
            try
            {
                licdata = new ReadXML().GetVertLicenseXML(licInfo);
                if (licdata == null)
                {
                    HideLable();
                    return;
                }
                CommonClass_BusinessLicense.InitShowTitle(licdata, pictureBox1.BackgroundImage);
                USCI_lable.Text = licdata.USCI;
                string[] authDate = SplitAuthDate(licdata.AuthDate);
                AuthYear_lable.Text = authDate[0];
                AuthMonth_lable.Text = authDate[1];
                AuthDay_lable.Text = authDate[2];
                QRCode_pictureBox.Image = CreateQRCode(licdata.BARCODESINFO);
                pictureBox1.Invalidate();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(RectangleLicense), "将营业执照信息显示到界面Show函数：" + ex.Message);
                this.HideLable();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 发照日期转为中文年、月、日三段，如“二〇一八”“三”“八”
        /// </summary>
        private static string[] SplitAuthDate(string authDate)
        {
            string zzqfsj = new DateConvert().Baodate2Chinese(authDate);
            string year = zzqfsj.Split('年')[0];
            string rest = zzqfsj.Split('年')[1];
            string month = rest.Split('月')[0];
            string day = rest.Split('月')[1].Split('日')[0];
            return new string[] { year, month, day };
        }

        /// <summary>
        /// 按执照的二维码信息生成二维码图片，没有二维码信息时为空白图片
        /// </summary>
        private static Image CreateQRCode(string barcodesInfo)
        {
            if (String.IsNullOrEmpty(barcodesInfo))
            {
                Bitmap blank = new Bitmap(200, 200);
                using (Graphics g = Graphics.FromImage(blank))
                {
                    g.Clear(Color.White);
                }
                return blank;
            }
            ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.QR_CODE;
            writer.Options = new ZXing.QrCode.QrCodeEncodingOptions { Width = 200, Height = 200, Margin = 1, CharacterSet = "UTF-8" };
            return writer.Write(barcodesInfo);
        }

        /// <summary>
        /// 把要显示执照信息的label隐藏了
        /// </summary>
        private void HideLable()
        {
            this.USCI_lable.Hide();
            this.AuthYear_lable.Hide();
            this.AuthMonth_lable.Hide();
            this.AuthDay_lable.Hide();
            this.QRCode_pictureBox.Hide();
        }
        #endregion

        #region 生成副本图片
        /// <summary>
        /// 竖版副本：底图上画执照内容、发照日期和二维码
        /// </summary>
        private Image CreateCopy()
        {
            Image pic = Image.FromStream(asm.GetManifestResourceStream(CopyPicPath));
            return CommonClass_BusinessLicense.TransferComToVertImage(pic, licdata, AuthYear_lable.Text.Trim(), AuthMonth_lable.Text.Trim(), AuthDay_lable.Text.Trim(), CreateQRCode(licdata.BARCODESINFO));
        }
        #endregion

        #region “打印”按钮事件
        private void btn_Print_Click(object sender, EventArgs e)
        {
            if (licdata == null)
            {
                MessageBox.Show("无营业执照信息！");
                return;
            }
            printDialog1.Document = printDocument1;
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    printDocument1.DefaultPageSettings.Landscape = false;
                    printDocument1.Print();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(typeof(RectangleLicense), "打印：" + ex.Message);
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion

        #region 打印页面
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // 纸张尺寸以百分之一英寸计，竖版按纸张宽高画副本
            intWidth = printDialog1.PrinterSettings.DefaultPageSettings.PaperSize.Width;
            intHeight = printDialog1.PrinterSettings.DefaultPageSettings.PaperSize.Height;
            using (Image imgCopy = CreateCopy())
            {
                e.Graphics.DrawImage(imgCopy, 0, 0, intWidth - 30, intHeight - 20);
            }
        }
        #endregion

        #region “另存为”按钮事件
        private void btn_Export_Click(object sender, EventArgs e)
        {
            if (licdata == null)
            {
                MessageBox.Show("无营业执照信息！");
                return;
            }
            saveFileDialog1.Filter = "Jpg 图片|*.jpg|Bmp 图片|*.bmp|Gif 图片|*.gif|Png 图片|*.png|Wmf  图片|*.wmf";
            saveFileDialog1.FilterIndex = 0;
            saveFileDialog1.FileName = licdata.EntName + "_营业执照";
            using (Image imgCopy = CreateCopy())
            {
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    ImageFormat[] formats = { ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Png, ImageFormat.Wmf };
                    imgCopy.Save(saveFileDialog1.FileName, formats[Math.Max(saveFileDialog1.FilterIndex, 1) - 1]);//按所选的图片类型保存
                }
            }
        }
        #endregion

        #region “查看详情”按钮事件
        private void btn_DetailedInfor_Click(object sender, EventArgs e)
        {
            if (licdata == null)
            {
                MessageBox.Show("无营业执照信息！");
                return;
            }
            using (LicenseDetailedInfor ldtf = new LicenseDetailedInfor(licdata))
            {
                ldtf.ShowDialog();
            }
        }
        #endregion

        #region “关闭并退出”按钮事件
        private void btn_Closed_Click(object sender, EventArgs e)
        {
            this.Close();
            Environment.Exit(0);
        }
        #endregion

        #region 鼠标拖动整个窗体
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            formPoint = new Point();
            if (e.Button == MouseButtons.Left)
            {
                formPoint = new Point(-e.X - SystemInformation.FrameBorderSize.Width, -e.Y - SystemInformation.CaptionHeight - SystemInformation.FrameBorderSize.Height);
                formMove = true;
            }
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (formMove)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(formPoint.X, formPoint.Y);
                Location = mousePos;
            }
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                formMove = false;
            }
        }
        #endregion

        #region 四个button按钮样式
        private void btn_Print_MouseEnter(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_Print, this, @"\img\btnImg\print.png");
        }

        private void btn_Print_MouseLeave(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_Print, this, @"\img\btnImg\print1.png");
        }

        private void btn_Export_MouseEnter(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_Export, this, @"\img\btnImg\daochu.png");
        }

        private void btn_Export_MouseLeave(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_Export, this, @"\img\btnImg\daochu1.png");
        }

        private void btn_DetailedInfor_MouseEnter(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_DetailedInfor, this, @"\img\btnImg\detail.png");
        }

        private void btn_DetailedInfor_MouseLeave(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_DetailedInfor, this, @"\img\btnImg\detail1.png");
        }

        private void btn_Closed_MouseEnter(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_Closed, this, @"\img\btnImg\close.png");
        }

        private void btn_Closed_MouseLeave(object sender, EventArgs e)
        {
            ComClass.button_MouseEnterORLeave(btn_Closed, this, @"\img\btnImg\close1.png");
        }
        #endregion

        #region 快捷键
        /// <summary>
        /// P 打印，O 导出，D 查看详情，Esc 关闭并退出
        /// </summary>
        private void RectangleLicense_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.P:
                    btn_Print_Click(this, EventArgs.Empty);
                    break;
                case Keys.O:
                    btn_Export_Click(this, EventArgs.Empty);
                    break;
                case Keys.D:
                    btn_DetailedInfor_Click(this, EventArgs.Empty);
                    break;
                case Keys.Escape:
                    btn_Closed_Click(this, EventArgs.Empty);
                    break;
            }
        }
        #endregion
    }
}
