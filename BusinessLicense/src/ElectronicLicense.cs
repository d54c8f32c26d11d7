/*
 * Shows a business licence in a borderless, always-on-top window, with labels holding the licence
 * fields laid over a template picture; the same data can be printed, saved as an image or opened
 * in a details window. On load the licence XML comes either from the constructor argument or from
 * a certificate reader picked by the configured CA type. Show parses it into the shared static
 * licdata, fills the labels, and picks the template and label positions by enterprise type. Print,
 * Export and Details stop with a message while licdata is null. Each builds the licence copy from
 * ShowCopy's template plus the year, month and day label texts, so those labels must be filled
 * first.
 */
using ValviRa.Windows.COM;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.DataClass;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

namespace BusinessLicense
{
    public partial class ElectronicLicense : Form
    {
        private static string jglx = null;                      //营业类型
        /// <summary>
        /// Paper width read from the selected printer's default paper size in
        /// printDocument1_PrintPage, in hundredths of an inch; used as the drawn height because the
        /// page is printed landscape.
        /// </summary>
        private static int intWidth = 0;                        //纸张宽
        /// <summary>
        /// Paper height, set alongside intWidth; used as the drawn width of the landscape copy.
        /// </summary>
        private static int intHeight = 0;                       //纸张高
        /// <summary>
        /// True between a left-button press and its release on pictureBox1; while it is set,
        /// MouseMove keeps moving the window after the cursor.
        /// </summary>
        private bool formMove = false;                          //记录窗体的移动状态  
        /// <summary>
        /// Offset added to the cursor's screen position to get the window location, computed once
        /// per press in pictureBox1_MouseDown.
        /// </summary>
        private Point formPoint;                                //记录窗体位置  
        /// <summary>
        /// Every embedded template image is looked up in the entry assembly, so the resource names
        /// used below must exist in the executable's manifest.
        /// </summary>
        System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();
        /// <summary>
        /// CA type setting read in the Load handler and passed to getNORVOBEXTypeFun in Init to
        /// choose which reader is queried.
        /// </summary>
        private static string NORVOBEXType_Ini = null;               //CA类型 Ini
        private static string InsertNORVOBEXType = null;             //CA类型
        /// <summary>
        /// Static, so the value passed to the constructor is still there when the Load handler
        /// runs; null means read the licence from the reader.
        /// </summary>
        private static string BLCode = null;                    //营业执照信息
        //证照信息
        private static ValviRa.Windows.DataClass.DataAttributeClass.licenseData licdata = new ValviRa.Windows.DataClass.DataAttributeClass.licenseData();

        #region 设计器生成代码
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btn_Print;
        private System.Windows.Forms.Button btn_Export;
        private System.Windows.Forms.Button btn_DetailedInfor;
        private System.Windows.Forms.Button btn_Closed;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label EntRegNO_lable;
        private System.Windows.Forms.Label EntName_lable;
        private System.Windows.Forms.Label EntTypeCode_lable;
        private System.Windows.Forms.Label LeRepName_lable;
        private System.Windows.Forms.Label Addr_lable;
        private System.Windows.Forms.Label EstDate_lable;
        private System.Windows.Forms.Label AuthYear_lable;
        private System.Windows.Forms.Label AuthMonth_lable;
        private System.Windows.Forms.Label AuthDay_lable;
        private System.Windows.Forms.Label RegOrgCode_lable;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;

        /// <summary>
        /// A null blCode makes the Load handler query the certificate reader; otherwise blCode is
        /// treated as licence XML and passed to Show.
        /// </summary>
        public ElectronicLicense(string blCode)
        {
            InitializeComponent();
            BLCode = blCode;
        }

        #region 窗体Load事件
        /// <summary>
        /// The steps run in order: a default template and button images are set, the labels are
        /// moved onto the picture, then data is loaded. HideLable or Show can then hide or move
        /// labels that are already children of pictureBox1.
        /// </summary>
        private void ElectronicLicense_Load(object sender, EventArgs e)
        {
            InitShowPic();
            setLableBackGround();
            NORVOBEXType_Ini = ValviRa.Windows.CommonClass.ComClass.getNORVOBEXType();
            if (BLCode == null)
            {
                Init();
            }
            else
            {
                Show(BLCode);
            }
            AuthDay_lable.TextAlign = ContentAlignment.MiddleCenter;
        }
        //初始化加载图片
        private void InitShowPic()
        {
            // The branch-office template is only the starting background; Show replaces it once
            // the enterprise type is known.
            pictureBox1.BackgroundImage = System.Drawing.Bitmap.FromStream(asm.GetManifestResourceStream("BusinessLicense.img.display.fenzhijigou_show.jpg"));
            this.Icon = new Icon(ValviRa.Windows.CommonClass.ComClass.GetPath("\\img\\市局徽标.ico"));   //给窗体加图标

            #region 按钮的背景图片
            // The "1" image variants are the resting look; the MouseEnter handlers swap in the
            // variants without "1" and MouseLeave restores these.
            this.btn_Print.BackgroundImage = new System.Drawing.Bitmap(ValviRa.Windows.CommonClass.ComClass.GetPath("\\img\\btnImg\\print1.png"));
            this.btn_Export.BackgroundImage = new System.Drawing.Bitmap(ValviRa.Windows.CommonClass.ComClass.GetPath("\\img\\btnImg\\daochu1.png"));
            this.btn_DetailedInfor.BackgroundImage = new System.Drawing.Bitmap(ValviRa.Windows.CommonClass.ComClass.GetPath("\\img\\btnImg\\detail1.png"));
            this.btn_Closed.BackgroundImage = new System.Drawing.Bitmap(ValviRa.Windows.CommonClass.ComClass.GetPath("\\img\\btnImg\\close1.png"));
            #endregion
        }
        #endregion

        #region 统一社会信用证书请求获取数据并填入界面
        /// <summary>
        /// Asks the reader matched to the configured CA type for licence XML. Any result goes to
        /// Show. An empty result or an unknown CA type sets licdata to null and hides the labels,
        /// so the window shows only the bare template.
        /// </summary>
        private void Init()
        {
            try
            {
                // caType is matched exactly and case-sensitively against four names; any other
                // value, including null, falls to the final else.
                string caType = ValviRa.Windows.COM.getCertTypeClass.getNORVOBEXTypeFun(NORVOBEXType_Ini);

                if (caType == "NETCA")
                {
                    string licInfo = ValviRa.Windows.COM.NETCA.GetNetcaCerts.getBusinessLic("");
                    // Only this vendor's reader also reports "-1" for no licence. The others
                    // are checked for null or empty only.
                    if (licInfo == null || licInfo == "" || licInfo == "-1")
                    {
                        licdata = null;//初始化获取执照为空
                        HideLable();//把要显示执照信息的label隐藏了 
                    }
                    else
                    {
                        Show(licInfo);
                    }
                }
                else if (caType == "GDCA")
                {
                    string licInfo = ValviRa.Windows.COM.GDCA.GDCA_Com.GdcaGetBLCode();
                    if (licInfo == null || licInfo == "")
                    {
                        licdata = null;//初始化获取执照为空
                        HideLable();//把要显示执照信息的label隐藏了 
                    }
                    else
                    {
                        Show(licInfo);
                    }
                }
                else if (caType == "SZCA")
                {
                    string licInfo = ValviRa.Windows.COM.SZCA.SZCA_Com.GetBLCode();
                    if (licInfo == null || licInfo == "")
                    {
                        licdata = null;//初始化获取执照为空
                        HideLable();//把要显示执照信息的label隐藏了 
                    }
                    else
                    {
                        Show(licInfo);
                    }
                }
                else if (caType == "BJCA")
                {
                    string licInfo = ValviRa.Windows.COM.BJCA.BJCA_COM.GetBLCode();
                    if (licInfo == null || licInfo == "")
                    {
                        licdata = null;//初始化获取执照为空
                        HideLable();//把要显示执照信息的label隐藏了 
                    }
                    else
                    {
                        Show(licInfo);
                    }
                }
                else
                {
                    licdata = null;//初始化获取执照为空
                    HideLable();//把要显示执照信息的label隐藏了 
                }


            }
            catch (Exception ex)
            {
                // Any failure from a vendor reader is logged and shown, the licence labels are
                // hidden and licdata is cleared, so Print, Export and Details report no licence.
                LogHelper.WriteLog(typeof(ElectronicLicense), "初始化Init函数：" + ex.Message);
                licdata = null;//获取执照失败，执照为空
                this.HideLable();//把要显示执照信息的label隐藏了
                MessageBox.Show(ex.Message);
            }
        }
        #endregion              

        #region 将接口获取的营业执照信息显示到界面
        /// <summary>
        /// 将接口获取的营业执照信息显示到界面
        /// </summary>
        /// <param name="licInfo">执照xml</param>
        private void Show(string licInfo)
        {
            try
            {
                // licdata is replaced before any label is filled, so if a later step throws,
                // licdata keeps the parsed data. Unlike Init's handler, the catch here does not
                // clear it.
                licdata = new ReadXML().GetLicenseXML(licInfo);
                DateConvert dateconvert = new DateConvert();

                this.EntRegNO_lable.Text = licdata.EntRegNO;
                this.EntName_lable.Text = licdata.EntName;
                this.EntTypeCode_lable.Text = licdata.EntTypeCode;
                this.Addr_lable.Text = licdata.Addr;
                this.LeRepName_lable.Text = licdata.LeRepName;
                // The establishment date is shown in the form produced by Baodate2Chinese; the
                // issue date below is split into parts instead.
                this.EstDate_lable.Text = dateconvert.Baodate2Chinese(licdata.EstDate);
                this.RegOrgCode_lable.Text = "深圳市市场监督管理局";
                // AuthDate is the default issue date; ZZQFRQ replaces it only when it passes the
                // year check that follows.
                string zzqfsj = dateconvert.Baodate2Chinese(licdata.AuthDate);

                #region 对执照签发时间进行判断
                // ZZQFRQ is used only if it is non-blank, has at least four characters, and its
                // first four compare greater than "1900". For "20150308" the prefix "2015" wins
                // and ZZQFRQ is used. For "19000101" the prefix equals "1900", so AuthDate is
                // kept.
                if (!String.IsNullOrWhiteSpace(licdata.ZZQFRQ) && licdata.ZZQFRQ.Length >= 4)
                {
                    string zzqfrqYear =licdata.ZZQFRQ.Substring(0,4);
                    if(String.Compare(zzqfrqYear,"1900") > 0)
                    {
                        zzqfsj = dateconvert.Baodate2Chinese(licdata.ZZQFRQ);
                    }
                }
                #endregion
                // Splits the date text, which must contain 年, 月 and 日. For "2015年03月08日", year is
                // "2015", month is "03" (from "03月08日" up to 月) and day is "08". A missing 年 or 月
                // throws on the index, and the catch below hides all labels.
                var splitAtYear = zzqfsj.Split('年');
                string year = splitAtYear[0];
                string month = splitAtYear[1].Substring(0, splitAtYear[1].LastIndexOf("月"));

                // The day is cut from the text after the first 月: "2015年03月08日" splits into
                // "2015年03" and "08日", and then splitting at 日 gives "08".
                var splitAtMonth = zzqfsj.Split('月');

                var splitAtDay = splitAtMonth[1].Split('日');
                string day = splitAtDay[0];

                // These three texts are read back by printDocument1_PrintPage and
                // btn_Export_Click, so the printed and saved copies show the date shown here.
                this.AuthYear_lable.Text = year;
                this.AuthMonth_lable.Text = month;
                this.AuthDay_lable.Text = day;

                string licPicpath = null;
                // Chooses the on-screen template and moves labels to fit it. Positions are set
                // only for the labels whose place differs from the designer layout; the rest stay
                // where the designer put them. The case groups match the if-chains in ShowCopy, so
                // screen and printed copy use the same family of template.
                switch (licdata.EntTypeCode)
                {
                    case "有限责任公司":
                    case "非公司企业法人":
                    case "外商投资企业":
                        licPicpath = "BusinessLicense.img.display.qiyefaren_show.jpg";
                        this.Addr_lable.Location = new Point(306, 342);
                        this.LeRepName_lable.Location = new Point(306, 381);
                        this.EstDate_lable.Location = new Point(306, 412);
                        this.RegOrgCode_lable.Location = new Point(666, 493);
                        break;
                    case "有限责任分公司":
                    case "营业企业":
                    case "个人独资企业分支机构":
                    case "合伙企业分支机构":
                    case "外商投资企业分支机构":
                    case "外商投资合伙企业分支机构":
                        licPicpath = "BusinessLicense.img.display.fenzhijigou_show.jpg";
                        this.EstDate_lable.Location = new Point(306, 409);
                        this.RegOrgCode_lable.Location = new Point(666, 493);
                        break;
                    case "个人独资企业":
                    case "合伙企业":
                    case "外商投资合伙企业":
                    case "有限合伙":
                    case "普通合伙":
                        licPicpath = "BusinessLicense.img.display.feifaren_show.jpg";
                        this.EstDate_lable.Location = new Point(306, 409);
                        this.RegOrgCode_lable.Location = new Point(666, 494);
                        break;
                    case "个体":
                        licPicpath = "BusinessLicense.img.display.getigongshang_show.jpg";
                        // Only the 个体 template has no enterprise-type line, so its label is hidden
                        // and the name and address labels move down to fill the space.
                        this.EntTypeCode_lable.Hide();
                        this.EntName_lable.Location = new Point(306, 308);
                        this.Addr_lable.Location = new Point(306, 346);
                        this.EstDate_lable.Location = new Point(306, 415);
                        this.RegOrgCode_lable.Location = new Point(666, 494);
                        break;
                    // Unlisted enterprise types get the branch-office template and positions, the
                    // same as the second case group.
                    default:
                        licPicpath = "BusinessLicense.img.display.fenzhijigou_show.jpg";
                        this.EstDate_lable.Location = new Point(306, 409);
                        this.RegOrgCode_lable.Location = new Point(666, 493);
                        break;
                }

                // The template is swapped last, after every label has its text and place.
                this.pictureBox1.BackgroundImage = System.Drawing.Bitmap.FromStream(asm.GetManifestResourceStream(licPicpath));
            }
            catch (Exception ex)
            {
                // A failure in parsing, in date splitting or in loading the resource ends here;
                // the labels are hidden over whatever background was last set.
                LogHelper.WriteLog(typeof(ElectronicLicense), "将接口获取的营业执照信息显示到界面Show函数：" + ex.Message);
                this.HideLable();//把要显示执照信息的label隐藏了
                MessageBox.Show(ex.Message);
            }

        }
        #endregion

        #region 把要显示执照信息的label隐藏了
        /// <summary>
        /// 把要显示执照信息的label隐藏了
        /// </summary>
        private void HideLable()
        {
            this.EntRegNO_lable.Hide();
            this.EntName_lable.Hide();
            this.EntTypeCode_lable.Hide();
            this.Addr_lable.Hide();
            this.LeRepName_lable.Hide();
            this.EstDate_lable.Hide();
            this.RegOrgCode_lable.Hide();

            this.AuthYear_lable.Hide();
            this.AuthMonth_lable.Hide();
            this.AuthDay_lable.Hide();
        }
        #endregion

        #region 把Lable放在Picture上形成透明
        /// <summary>
        /// 把Lable放在Picture上形成透明
        /// </summary>
        private void setLableBackGround()
        {
            pictureBox1.Controls.Add(EntRegNO_lable);
            pictureBox1.Controls.Add(EntName_lable);
            pictureBox1.Controls.Add(EntTypeCode_lable);
            pictureBox1.Controls.Add(Addr_lable);
            pictureBox1.Controls.Add(LeRepName_lable);
            pictureBox1.Controls.Add(EstDate_lable);
            pictureBox1.Controls.Add(RegOrgCode_lable);
            pictureBox1.Controls.Add(AuthYear_lable);
            pictureBox1.Controls.Add(AuthMonth_lable);
            pictureBox1.Controls.Add(AuthDay_lable);

            // Controls.Add on a control that is already in the form's collection does not add it
            // twice.
            this.Controls.Add(this.pictureBox1);
        }
        #endregion
        #endregion

        #region “打印”按钮事件
        private void btn_Print_Click(object sender, EventArgs e)
        {
            if (licdata == null)
            {
                MessageBox.Show("无营业执照信息！");
                return;
            }
            // The dialog must be bound to printDocument1 so that the printer picked in it is the
            // one Print() uses.
            printDialog1.Document = printDocument1;
            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // 指定的 PaintPage 事件的事件处理程序。
                    printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printDocument1_PrintPage);
                    // Landscape is set on every click; printDocument1_PrintPage draws with width
                    // and height swapped to match.
                    printDocument1.DefaultPageSettings.Landscape = true;
                    printDocument1.Print();
                }
                catch (Exception ex)
                {
                    // A printing error is logged and shown, then the controller's end-of-print
                    // step is called directly.
                    LogHelper.WriteLog(typeof(ElectronicLicense), "打印：" + ex.Message);
                    MessageBox.Show(ex.Message);
                    printDocument1.PrintController.OnEndPrint(printDocument1, new System.Drawing.Printing.PrintEventArgs());
                }
            }
        }
        #endregion

        #region 打印页面
        /// <summary>
        /// Draws one page holding the licence copy sized from the paper. For A4 at 827 by 1169
        /// hundredths of an inch, the image is drawn at 1149 wide (1169-20) by 797 high (827-30).
        /// </summary>
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            intWidth = printDialog1.PrinterSettings.DefaultPageSettings.PaperSize.Width;
            intHeight = printDialog1.PrinterSettings.DefaultPageSettings.PaperSize.Height;
            // The template is loaded afresh for each page from the current enterprise type, so a
            // copy always follows licdata rather than the on-screen picture.
            System.Drawing.Image img = this.ShowCopy(licdata.EntTypeCode);
            // The date parts come from the label texts filled by Show, not from licdata, so the
            // copy matches what is on screen.
            // The copy is drawn on the template itself; both are released once the page is drawn.
            using (System.Drawing.Image imgCopy = CommonClass_BusinessLicense.TransferComToImage(img, licdata, this.AuthYear_lable.Text.Trim(), AuthMonth_lable.Text.Trim(), AuthDay_lable.Text.Trim()))
            {
                e.Graphics.DrawImage(imgCopy, 0, 0, intHeight-20, intWidth-30);
            }
        }
        #endregion

        #region 按营业类型显示副本图片
        /// <summary>
        /// Returns a new image of the copy template for the given enterprise type, loaded from an
        /// embedded resource. Unlisted types get the branch-office template, as in Show's default
        /// case. The caller owns the returned image.
        /// </summary>
        private System.Drawing.Image ShowCopy(string EntTypeCode)
        {
            string path = null;
            if (EntTypeCode == "有限责任公司" || EntTypeCode == "非公司企业法人" || EntTypeCode == "外商投资企业")
            {
                path = "BusinessLicense.img.licCopyImg.qiyefaren.jpg";
            }
            else if (EntTypeCode == "有限责任分公司" || EntTypeCode == "营业企业" || EntTypeCode == "个人独资企业分支机构" || EntTypeCode == "合伙企业分支机构" || licdata.EntTypeCode == "外商投资企业分支机构" || EntTypeCode == "外商投资合伙企业分支机构")
            {
                path = "BusinessLicense.img.licCopyImg.fenzhijigou.jpg";
            }
            else if (EntTypeCode == "个人独资企业" || EntTypeCode == "合伙企业" || EntTypeCode == "外商投资合伙企业" || licdata.EntTypeCode == "有限合伙" || licdata.EntTypeCode == "普通合伙")
            {
                path = "BusinessLicense.img.licCopyImg.feifaren.jpg";
            }
            else if (EntTypeCode == "个体")
            {
                path = "BusinessLicense.img.licCopyImg.getigongshang.jpg";
            }
            else
            {
                path = "BusinessLicense.img.licCopyImg.fenzhijigou.jpg";
            }

            return System.Drawing.Image.FromStream(asm.GetManifestResourceStream(path));
        }
        #endregion

        #region “另存为”按钮事件
        /// <summary>
        /// Builds the same copy that printing uses, then saves it in the format chosen in the
        /// dialog. The file name is suggested from the enterprise name, for example a name plus
        /// "_营业执照".
        /// </summary>
        private void btn_Export_Click(object sender, EventArgs e)
        {
            if (licdata == null)
            {
                MessageBox.Show("无营业执照信息！");
                return;
            }
            // The order of the five filter entries must match the formats array below, since the
            // chosen entry's position picks the format.
            saveFileDialog1.Filter = "Jpg 图片|*.jpg|Bmp 图片|*.bmp|Gif 图片|*.gif|Png 图片|*.png|Wmf  图片|*.wmf";
            //设置文件类型
            saveFileDialog1.FilterIndex = 0;

            // The default file name and the image are prepared before the dialog opens, so Cancel
            // only skips the save.
            System.Drawing.Image img = this.ShowCopy(licdata.EntTypeCode);
            saveFileDialog1.FileName = licdata.EntName + "_营业执照";
            using (Image imgCopy = CommonClass_BusinessLicense.TransferComToImage(img, licdata, this.AuthYear_lable.Text.Trim(), AuthMonth_lable.Text.Trim(), AuthDay_lable.Text.Trim()))
            {
                if (imgCopy == null)
                {
                    MessageBox.Show("没有预览图片！", "提示：", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (saveFileDialog1.ShowDialog() == DialogResult.OK && imgCopy != null)
                {
                    ImageFormat[] formats = { ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif, ImageFormat.Png, ImageFormat.Wmf };
                    // FilterIndex counts from 1; Math.Max turns the 0 set above into 1. Choosing
                    // the fourth entry gives formats[3], which is Png.
                    imgCopy.Save(saveFileDialog1.FileName, formats[Math.Max(saveFileDialog1.FilterIndex, 1) - 1]);//按所选的图片类型保存
                }
            }
        }
        #endregion

        #region “查看详情”按钮事件
        /// <summary>
        /// The details window gets the same licdata object and is disposed once it closes, because
        /// ShowDialog does not dispose a form.
        /// </summary>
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
        /// <summary>
        /// Environment.Exit(0) ends the whole process with exit code 0, not only this window, so
        /// whatever opened this form does not keep running afterwards.
        /// </summary>
        private void btn_Closed_Click(object sender, EventArgs e)
        {
            base.Dispose();
            this.Close();
            Environment.Exit(0);
        }
        #endregion

        #region 鼠标拖动整个窗体
        /// <summary>
        /// The offset is the negated click position within the picture, less the system border and
        /// caption sizes. For a click at (100, 50) with a 4-pixel border and 23-pixel caption, the
        /// offset is (-104, -77).
        /// </summary>
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            formPoint = new Point();
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                int xOffset = -e.X - SystemInformation.FrameBorderSize.Width;
                int yOffset = -e.Y - SystemInformation.CaptionHeight - SystemInformation.FrameBorderSize.Height;
                formPoint = new Point(xOffset, yOffset);
                formMove = true;
            }
        }

        /// <summary>
        /// With the offset above, a cursor at (500, 300) puts the window at (396, 223). This
        /// repeats on every move while formMove is set.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (formMove)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(formPoint.X, formPoint.Y);
                Location = mousePos;
            }
        }

        /// <summary>
        /// Only a left-button release clears formMove, matching the button that set it.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                formMove = false;
            }
        }
        #endregion


        #region 四个button按钮样式
        /// <summary>
        /// ComClass.button_MouseEnterORLeave receives the button, this form and a path relative to
        /// the application; each Enter/Leave pair toggles one button between its two images.
        /// </summary>
        private void btn_Print_MouseEnter(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_Print, this, @"\img\btnImg\print.png");
        }

        private void btn_Print_MouseLeave(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_Print, this, @"\img\btnImg\print1.png");
        }

        private void btn_Export_MouseEnter(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_Export, this, @"\img\btnImg\daochu.png");
        }

        private void btn_Export_MouseLeave(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_Export, this, @"\img\btnImg\daochu1.png");
        }

        private void btn_DetailedInfor_MouseEnter(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_DetailedInfor, this, @"\img\btnImg\detail.png");
        }

        private void btn_DetailedInfor_MouseLeave(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_DetailedInfor, this, @"\img\btnImg\detail1.png");
        }

        private void btn_Closed_MouseEnter(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_Closed, this, @"\img\btnImg\close.png");
        }

        private void btn_Closed_MouseLeave(object sender, EventArgs e)
        {
            ValviRa.Windows.CommonClass.ComClass.button_MouseEnterORLeave(btn_Closed, this, @"\img\btnImg\close1.png");
        }
        #endregion

        #region 快捷键
        /// <summary>
        /// KeyPreview is enabled in the designer, so these keys reach the form even while a button
        /// has focus. Modifiers are not checked: Ctrl+P also prints. Escape closes the window and
        /// ends the process.
        /// </summary>
        private void ElectronicLicense_KeyDown(object sender, KeyEventArgs e)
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
