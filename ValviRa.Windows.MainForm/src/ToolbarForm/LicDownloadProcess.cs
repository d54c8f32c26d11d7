/*
 * Shows a borderless dialog that fetches licence text on a background thread, then asks for the
 * key PIN and writes that text to the key. Load hides the inputs, starts a one-second timer for
 * the wait dots and starts RunDownLoadThread. That thread calls DownLoadLicInfo, which leaves its
 * result in g_result_Lic, and reports the outcome through ThreadExitOnFormThread.
 * ThreadExitOnFormThread posts ThreadExitEvent to the window thread unless closing has begun, and
 * m_bClosing is shared between the two threads under a lock on the form. After a good download,
 * confirm runs verifyPin and then WriteLicInfo, and DialogResult tells the caller OK, Cancel or
 * Retry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ValviRa.Windows.COM.NETCA;
using ValviRa.Windows.COM.NETCA.EnvelopeDecrypt;
using System.Runtime.InteropServices;
using ValviRa.Windows.COM.GDCA;
using ValviRa.Windows.COM.SZCA;
using ValviRa.Windows.COM.BJCA;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.MainForm.NORVOBEXUpdate;

namespace ValviRa.Windows.MainForm.ToolbarForm
{
    /// <summary>
    /// Dialog that downloads the licence on a worker thread, then asks for the key PIN and writes
    /// the licence for the NETCA, GDCA, SZCA or BJCA key type given.
    /// </summary>
    public class LicDownloadProcess : Form
    {
        /// <summary>
        /// Standard Win32 MessageBox flags. They are OR'd together in the calls below.
        /// </summary>
        public const int MB_SETFOREGROUND = 0x10000;
        public const int MB_ICONEXCLAMATION = 48;
        public const int MB_ICONERROR = 16;
        public const int MB_OK = 0;
        /// <summary>
        /// Every call in this class passes 0 as hWnd, so each box has no owner window and can be
        /// raised from the download thread; the call blocks its thread until the box is dismissed.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int MessageBox(int hWnd, string text, string caption, int type);

        /// <summary>
        /// Created in Load; Close is called in ThreadExitEvent and again in FormClosing, and it
        /// drives only the dot animation.
        /// </summary>
        System.Timers.Timer myTimer;
        /// <summary>
        /// Either the downloaded licence text or an error text from the service. Empty means there
        /// is nothing to write.
        /// </summary>
        public string g_result_Lic;

        /// <summary>
        /// True while the download thread runs. It blocks ESC closing and the confirm action.
        /// </summary>
        public bool m_bLoading = false;

        /// <summary>
        /// 窗体开始关闭后为 true，下载线程不再向窗体投递
        /// </summary>
        private bool m_bClosing = false;

        /// <summary>
        /// Compared by exact, case-sensitive text against NETCA, GDCA, SZCA and BJCA in the
        /// download, the PIN check and the write; any other value matches no branch.
        /// </summary>
        public string odctype = "";
        /// <summary>
        /// Device serial used by the NETCA download, the NETCA PIN check and write, the
        /// organisation-name lookup and the BL and CC code lookups for every type.
        /// </summary>
        public string m_deviceSN = "";

        /// <summary>
        /// Counts timer ticks from zero; its value mod 4 picks how many dots labelwaitlast shows.
        /// </summary>
        public int tickCount = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel_Back;
        private System.Windows.Forms.Label label_notice;
        private System.Windows.Forms.Label label_tips;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.Label label_shenzhen;
        private System.Windows.Forms.TextBox textBox_Pin;
        private System.Windows.Forms.Label label_Pin;
        private System.Windows.Forms.Label label_MAOHAO2;
        private System.Windows.Forms.Label label_MAOHAO1;
        private System.Windows.Forms.Label labelWait;
        private System.Windows.Forms.Label labelwaitlast;
        private System.Windows.Forms.Button button_download;

        /// <summary>
        /// Both values are stored before InitializeComponent, and nothing reads them until Load
        /// starts the download thread, so they are in place for it.
        /// </summary>
        public LicDownloadProcess(string type, string deviceSN)
        {
            odctype = type; 
            m_deviceSN = deviceSN;
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the window thread once the download thread ends. The timer is stopped first so
        /// the dots stop. On success the PIN input and organisation name are shown; on failure the
        /// dialog closes with Retry.
        /// </summary>
        public void ThreadExitEvent(bool bOK)
        {
            myTimer.Close();
            myTimer.Dispose();

            if (bOK)
            {
                // Cleared before the inputs appear, so Enter and ESC work as soon as they are
                // visible.
                m_bLoading = false;
                ShowUI(true);
                textBox_Pin.Focus();
                try
                {
                    // Only index 1 is read; an array shorter than two elements throws, and the
                    // catch below shows the error box while the PIN input stays shown.
                    string[] jgdm = CommonClass_MainForm.getJGDM(odctype, m_deviceSN);
                    // For these two codes the name comes from NetcaCrypto_GetFirstSignCertWithSN
                    // on the device serial, whatever odctype is.
                    if (jgdm[1] == "-2" || jgdm[1] == "-1")
                    {
                        // Cleared first so that if the fallback call throws, the label stays empty
                        // rather than keeping older text.
                        label_shenzhen.Text = "";
                        label_shenzhen.Text = GetNetcaCerts.NetcaCrypto_GetFirstSignCertWithSN(m_deviceSN);
                    }
                    else
                    {
                        label_shenzhen.Text = jgdm[1];
                    }
                }
                catch
                {
                    // The dialog stays open after this box, so the user can still enter a PIN and
                    // confirm with an empty organisation name.
                    System.Windows.Forms.MessageBox.Show("获取机构名称异常！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // Reached when DownLoadLicInfo returned false, after its message box was
                // dismissed, or when it threw, in which case the error box may appear after this
                // close.
                this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                this.Close();
            }
        }

        /// <summary>
        /// Body of the download thread started in Load; it touches no control directly, and all
        /// window work goes through ThreadExitOnFormThread.
        /// </summary>
        public void RunDownLoadThread()
        {
            try
            {
                m_bLoading = true;
                // Reset here as well as inside DownLoadLicInfo, so confirm sees empty text until a
                // download has finished.
                g_result_Lic = "";
                if (this.DownLoadLicInfo(this.odctype))
                {
                    ThreadExitOnFormThread(true);
                }
                else
                {
                    ThreadExitOnFormThread(false);
                }
            }
            catch (Exception ex)
            {
                // The dialog is asked to close before the message appears. The Win32 box has no
                // owner window and uses MB_SETFOREGROUND so it still comes to the front.
                ThreadExitOnFormThread(false);
                MessageBox(0, "电子营业执照下载异常！" + ex.Message, "提示",  MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
            }
            finally
            {
                // Also cleared on failure, so ESC and confirm are never left blocked.
                m_bLoading = false;
            }
        }

        /// <summary>
        /// 在窗体线程上执行 ThreadExitEvent；窗体已开始关闭时不再执行
        /// </summary>
        private void ThreadExitOnFormThread(bool bOK)
        {
            // The same lock is taken in FormClosing, so the closing check and the BeginInvoke act
            // as one step: either closing was flagged first and nothing is posted, or the post is
            // queued before the flag is set.
            lock (this)
            {
                if (!m_bClosing)
                {
                    // BeginInvoke returns at once, so the download thread reaches its finally
                    // block without waiting for ThreadExitEvent to run.
                    BeginInvoke(new Action<bool>(ThreadExitEvent), bOK);
                }
            }
        }

        /// <summary>
        /// true shows the organisation name, PIN box and both buttons and hides the two wait
        /// labels; false does the reverse. Enter still reaches button_download_Click through
        /// KeyPreview while the buttons are hidden, which is why that handler checks m_bLoading.
        /// </summary>
        private void ShowUI(bool bShow)
        {
            label_tips.Visible = bShow;
            label_MAOHAO1.Visible = bShow;
            label_shenzhen.Visible = bShow;
            label_Pin.Visible = bShow;
            label_MAOHAO2.Visible = bShow;
            textBox_Pin.Visible = bShow;
            button_download.Visible = bShow;
            button_cancel.Visible = bShow;
            labelWait.Visible = !bShow;
            labelwaitlast.Visible = !bShow;
        }

        private void myTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Cycles zero to three dots, one step per second: tick 5 gives index 1, one dot. The
            // default branch is reached only once tickCount has wrapped negative, where % yields a
            // negative remainder.
            int index = tickCount % 4;
            string waitstr = "";
            switch (index)
            {
                case 0:
                    waitstr = "";
                    break;
                case 1:
                    waitstr = "。";
                    break;
                case 2:
                    waitstr = "。。";
                    break;
                case 3:
                    waitstr = "。。。";
                    break;
                default:
                    waitstr = "";
                    break;
            }
            labelwaitlast.Text = waitstr;
            // Incremented after the label is set, so the first tick, with tickCount 0, shows no
            // dots and the second shows one.
            tickCount++;
        }

        private void LicDownloadProcess_Load(object sender, EventArgs e)
        {
            // Lets the form see ESC and Enter before the focused PIN box consumes them.
            this.KeyPreview = true;
            // The form has no border, so this outer size is the same 530 by 190 that ClientSize
            // sets in InitializeComponent.
            this.Size = new Size(530, 190);
            this.textBox_Pin.UseSystemPasswordChar = true;
            // Fires every 1000 ms, so a full cycle of dots takes four seconds; the Elapsed handler
            // runs on the window thread.
            myTimer = new System.Timers.Timer(1000);
            myTimer.SynchronizingObject = this;
            myTimer.Elapsed += new System.Timers.ElapsedEventHandler(myTimer_Elapsed);
            myTimer.AutoReset = true;
            myTimer.Enabled = true;
            // The wait labels show and the PIN inputs stay hidden until ThreadExitEvent calls
            // ShowUI(true).
            ShowUI(false);

            // A foreground thread by default, so a download still running keeps the process alive
            // after the dialog is gone. The timer and the hidden inputs are set up before this
            // start, so the wait text is showing from the first moment.
            System.Threading.Thread t_download = new System.Threading.Thread(this.RunDownLoadThread);
            t_download.Start();
        }

        /// <summary>
        /// 服务在没有数据可写时返回的信息
        /// </summary>
        internal static readonly string[] noDataResults = new string[10] {"接口发生异常","请输入正确的CALX参数","加密证书有误",
                                                          "不是有效的加密证书","验签失败","代码库中未获取到该机构信息","未获取到执照信息.","无需更新营业执照信息","无需更新组织机构代码副本","获取签名失败"};

        #region 控件相关方法
        /// <summary>
        /// 一键更新执照信息
        /// </summary>
        /// <param name="NORVOBEXType"></param>
        /// <returns></returns>
        private bool DownLoadLicInfo(string NORVOBEXType)
        {
            // Runs on the download thread, so every message here goes through the Win32
            // MessageBox; each box blocks this thread until dismissed, and the dialog keeps
            // showing the wait text meanwhile.
            bool bValue = false;            
            try
            {
                string result = null;
                g_result_Lic = "";
                // An NORVOBEXType outside these four leaves g_result_Lic as "", which is handled by the
                // empty-result branch below.
                if (NORVOBEXType == "NETCA")
                {
                    // Only the NETCA download takes the device serial; the other three take no
                    // arguments.
                    g_result_Lic = LicAndCopyUpdate.DownLoadLic_NETCA(m_deviceSN);
                }
                else if (NORVOBEXType == "GDCA")
                {
                    g_result_Lic = LicAndCopyUpdate.DownloadLic_GDCA();
                }
                else if (NORVOBEXType == "SZCA")
                {
                    g_result_Lic = LicAndCopyUpdate.DownloadLic_SZCA();
                }
                else if (NORVOBEXType == "BJCA")
                {
                    g_result_Lic = LicAndCopyUpdate.DownloadLic_BJCA();
                }
                // Services return one of these exact texts in place of a licence. result stays
                // null unless one matches, so the check below is true only for a listed error
                // text.
                for (int i = 0; i < noDataResults.Length; i++)
                {
                    // Equals is called on the listed text, so a null g_result_Lic matches nothing
                    // and falls through to the null branch below instead of throwing.
                    if (noDataResults[i].Equals(g_result_Lic))
                    {
                        result = g_result_Lic;
                    }
                }
                if (result != null)
                {
                    // Both codes are read before any branch: CCCode drives the copy-data lookup,
                    // and the two together decide whether key-specific advice is shown.
                    string BLCode = CommonClass_MainForm.GetBLCode(NORVOBEXType, m_deviceSN);
                    string CCCode = CommonClass_MainForm.GetCCCode(NORVOBEXType, m_deviceSN);
                    // Logged under the UpdateShow type rather than this class, followed by a
                    // newline.
                    LogHelper.WriteLog(typeof(UpdateShow), NORVOBEXType + result + "！" + "\n");
                    bValue = false;
                    //未获取到执照信息
                    if (g_result_Lic.Equals("未获取到执照信息."))
                    {//代码库里有 但是实际执照没有
                        // The copy data looked up by CCCode decides between a generic failure, the
                        // "not an enterprise" notice and the "not yet published" notice.
                        CommonClass.ReadXML readXml = new CommonClass.ReadXML();
                        DataClass.DataAttributeClass.NORVOBEXCopyData data = readXml.GetNORVOBEXCopyXML(CCCode);
                        if (data == null)
                        {
                            MessageBox(0, "电子营业执照下载失败:" + g_result_Lic + "！", "提示", MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
                            return bValue;
                        }
                        if (!CommonClass_MainForm.IsCanDownloadLicWithJGLX(data.JGLXDM))
                        {
                            MessageBox(0, "非企业（个体工商户），无此证照。", "提示", MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
                            return bValue;
                        }
                        else
                        {
                            MessageBox(0, "暂无您的电子执照信息，请先在商事登记公示平台查询到后再更新。", "提示", MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
                            return bValue;
                        }
                    }
                    else if (string.IsNullOrEmpty(BLCode))
                    {
                        string message = "";
                        // NETCA gets its own advice text, and every other type shares one text.
                        if (NORVOBEXType == "NETCA")
                        {
                            message = "您的USBKey中没有统一社会信用代码信息初始值，请您联系网证通客服，客服电话400-000-0000。";
                        }
                        else
                        {
                            message = "您的组织机构数字证书存在异常，请联系客服（800000000）。";
                        }                        
                        if (string.IsNullOrEmpty(CCCode))//证书里面的码是空的
                        {
                            MessageBox(0, message, "提示", MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
                            return bValue;
                        }
                    }
                    // Shown for listed errors that none of the special cases above returned from;
                    // bValue stays false, so ThreadExitEvent takes the Retry path.
                    MessageBox(0, "电子营业执照下载失败:" + result, "提示",  MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
                }
                else if (g_result_Lic == null)
                {//新内网网站无法访问
                    bValue = false;
                    MessageBox(0, "远程服务链接失败，请查看网络是否正常连接", "提示",  MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
                }
                else if (g_result_Lic == "")
                {
                    bValue = false;
                    MessageBox(0, "电子营业执照下载失败:更新返回信息有误，请联系客服稍后再试！", "提示",  MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
                }
                else
                {
                    // Any other non-empty text is taken as the licence. It stays in g_result_Lic
                    // for WriteLicInfo.
                    bValue = true;
                }

            }
            catch (Exception ex)
            {
                // Any exception from the download or the code lookups ends here. g_result_Lic
                // keeps whatever was assigned before the throw, but the false result still sends
                // ThreadExitEvent to the Retry path.
                LogHelper.WriteLog(typeof(UpdateShow), NORVOBEXType + "电子营业执照更新失败：" + ex.Message);
                bValue = false;
                MessageBox(0, "电子营业执照下载失败:\n 1 请查看网络是否正常连接！\n 2 请查看是否正常登录！\n 3 请查看组织机构数字证书是否为有效证书！\n" +
                   "4 系统原因：" + ex.Message + "！", "提示",  MB_SETFOREGROUND | MB_ICONERROR | MB_OK);
            }
            return bValue;
        }
        #endregion

        private void button_cancel_Click(object sender, EventArgs e)
        {
            // Retry is the result for going back, the same as ESC and a failed download.
            this.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.Close();
        }

        /// <summary>
        /// An odctype outside the four known types returns false with no message. Any exception is
        /// shown and counts as a failed check.
        /// </summary>
        private bool verifyPin()
        {
            bool bValue = false;
            try
            {
                if (odctype == "NETCA")
                {
                
                    // NETCA checks the PIN against the given device serial and GDCA also passes
                    // true, while SZCA and BJCA take the PIN text alone.
                    if (NetaUSBKeyManager.verifyPin(textBox_Pin.Text, true, m_deviceSN))
                    {
                        bValue = true;
                    }
                    else
                    {
                        bValue = false;
                    }
                }
                else if (odctype == "GDCA")
                {
                    if (GDCA_Com.GDCA_verifyPin(textBox_Pin.Text, true))
                    {
                        bValue = true;
                    }
                    else
                    {
                        bValue = false;
                    }
                }
                else if (odctype == "SZCA")
                {
                    if (SZCA_Com.VerifyPin(textBox_Pin.Text))
                    {
                        bValue = true;
                    }
                    else
                    {
                        bValue = false;
                    }
                }
                else if(odctype == "BJCA")
                {
                    if (BJCA_COM.VerifyPin(textBox_Pin.Text))
                    {
                        bValue = true;
                    }
                    else
                    {
                        bValue = false;
                    }
                }
            }
            catch (Exception ex)
            {
                bValue = false;
                // This runs on the window thread, called from the confirm handler, so the WinForms
                // MessageBox is used here and not the Win32 one.
                System.Windows.Forms.MessageBox.Show("验证密码异常：\n 1 请查看是否正常登录！\n 2 系统原因：" + ex.Message + "！",
                                                        "提示：",
                                                         MessageBoxButtons.OK,
                                                         MessageBoxIcon.Error);

            }
            return bValue;
        }

        /// <summary>
        /// Writes g_result_Lic to the key for the current odctype and shows the outcome. An unknown
        /// odctype returns false without a message.
        /// </summary>
        private bool WriteLicInfo()
        {
            // Called only after verifyPin has accepted the same PIN text, so the key is already
            // unlocked for the write.
            bool bResult = false;
            try
            {
                int state = 0;
                if (odctype == "NETCA")
                {
                    // Only NETCA takes the PIN through this cache. It is cleared again in the
                    // finally block, so an exception inside SetLic_NETCA does not leave it set.
                    EnvelopOpeator.SetCachePin(textBox_Pin.Text);
                    // The licence text, a false flag and the device serial are passed; the
                    // returned state is compared with 1 below.
                    state = LicAndCopyUpdate.SetLic_NETCA(g_result_Lic, false, m_deviceSN);
                    EnvelopOpeator.ClearCachePin();
                    // NETCA reports success as 1, while GDCA, SZCA and BJCA report it as 0.
                    if (state == 1)
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照下载成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = true;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照写入失败：请查看是否登录！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = false;
                    }
                }
                else if (odctype == "GDCA")
                {
                    // GDCA takes the PIN as an argument instead of through the cache used for
                    // NETCA, while SZCA and BJCA take only the licence text.
                    state = LicAndCopyUpdate.SetLic_GDCAWithPassword(g_result_Lic, textBox_Pin.Text);
                    if (state == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照下载成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = true;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照写入失败：请查看是否登录！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = false;
                    }
                }
                else if (odctype == "SZCA")
                {
                    state = LicAndCopyUpdate.SetLic_SZCA(g_result_Lic);
                    if (state == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照下载成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = true;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照写入失败：请查看是否登录！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = false;
                    }
                }
                else if (odctype == "BJCA")
                {
                    state = LicAndCopyUpdate.SetLic_BJCA(g_result_Lic);
                    if (state == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照下载成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = true;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("电子营业执照写入失败：请查看是否登录！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        bResult = false;
                    }
                }

                // Reached after every branch that did not throw, so the state is logged whatever
                // the outcome, including 0 when odctype matched no branch.
                LogHelper.WriteLog(this.GetType(), odctype + "营业执照写入失败：状态(" + state + ")");
            }
            catch (Exception ex)
            {
                bResult = false;
                // The exception text goes both to the log and into the box that follows.
                LogHelper.WriteLog(this.GetType(), odctype + "营业执照更新失败：" + ex.Message);
                //写入失败原因
                System.Windows.Forms.MessageBox.Show("电子营业执照写入失败：\n 1 请查看是否正常登录！\n 2 系统原因：" + ex.Message + "！", "提示：", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            finally
            {
                EnvelopOpeator.ClearCachePin();
            }
            return bResult;
        }

        private void label_shenzhen_Click(object sender, EventArgs e)
        {

        }

        private void label_tips_Click(object sender, EventArgs e)
        {

        }

        private void label_Pin_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs each time the dialog gains focus; while the box is hidden during the download,
        /// Focus has no effect.
        /// </summary>
        private void LicDownloadProcess_Activated(object sender, EventArgs e)
        {
            textBox_Pin.Focus();
        }

        private void LicDownloadProcess_KeyPress(object sender, KeyPressEventArgs e)
        {
            // ESC is ignored while the download is still running.
            if (e.KeyChar == 27)//ESC
            {
                if (!m_bLoading)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                    this.Close();
                }
            }
            // Enter runs the confirm handler, whose m_bLoading check makes it do nothing during
            // the download.
            if (e.KeyChar == '\r')//回车
            {
                // The handler never reads its EventArgs, so null is passed.
                button_download_Click(button_download, null);
            }
        }

        /// <summary>
        /// Runs on the window thread for every close path, including the Retry, OK and Cancel
        /// closes in this class.
        /// </summary>
        private void LicDownloadProcess_FormClosing(object sender, FormClosingEventArgs e)
        {
            lock (this)
            {
                m_bClosing = true;
            }
            // 下载中关闭时 ThreadExitEvent 不再执行，等待动画的计时器在这里停止
            myTimer.Close();
        }

        /// <summary>
        /// Order matters: block while downloading, reject an empty PIN, verify the PIN with the
        /// key, then write. A write result of true closes with OK, false with Cancel.
        /// </summary>
        private void button_download_Click(object sender, EventArgs e)
        {
            if (m_bLoading)
            {
                return;
            }
            // Null can come from DownLoadLicInfo when the download returned nothing, and empty is
            // the reset value or an unknown type.
            if (g_result_Lic == null || g_result_Lic == "")
            {
                System.Windows.Forms.MessageBox.Show("电子营业执照下载失败：\n 请点击上一步重新下载!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (textBox_Pin.Text == null || textBox_Pin.Text == "")
            {
                System.Windows.Forms.MessageBox.Show("请先输入PIN码", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // verifyPin shows its own box only when it throws; a plain false returns here silently
            // and leaves the dialog open for another try.
            if (!verifyPin())
            {
                return;
            }

            // Any write outcome closes the dialog, so a failed write cannot be retried from this
            // screen.
            if (WriteLicInfo())
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds every control to panel_Back, placed two pixels in from each edge. labelWait and
        /// labelwaitlast sit on the same middle row as the PIN label and box, and ShowUI keeps the
        /// two sets from showing at once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicDownloadProcess));
            this.panel_Back = new System.Windows.Forms.Panel();
            this.labelwaitlast = new System.Windows.Forms.Label();
            this.labelWait = new System.Windows.Forms.Label();
            this.label_MAOHAO2 = new System.Windows.Forms.Label();
            this.label_MAOHAO1 = new System.Windows.Forms.Label();
            this.label_Pin = new System.Windows.Forms.Label();
            this.textBox_Pin = new System.Windows.Forms.TextBox();
            this.label_shenzhen = new System.Windows.Forms.Label();
            this.button_download = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.label_tips = new System.Windows.Forms.Label();
            this.label_notice = new System.Windows.Forms.Label();
            this.panel_Back.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Back
            // 
            this.panel_Back.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(217)))), ((int)(((byte)(217)))));
            this.panel_Back.Controls.Add(this.labelwaitlast);
            this.panel_Back.Controls.Add(this.labelWait);
            this.panel_Back.Controls.Add(this.label_MAOHAO2);
            this.panel_Back.Controls.Add(this.label_MAOHAO1);
            this.panel_Back.Controls.Add(this.label_Pin);
            this.panel_Back.Controls.Add(this.textBox_Pin);
            this.panel_Back.Controls.Add(this.label_shenzhen);
            this.panel_Back.Controls.Add(this.button_download);
            this.panel_Back.Controls.Add(this.button_cancel);
            this.panel_Back.Controls.Add(this.label_tips);
            this.panel_Back.Controls.Add(this.label_notice);
            this.panel_Back.Location = new System.Drawing.Point(2, 2);
            this.panel_Back.Name = "panel_Back";
            this.panel_Back.Size = new System.Drawing.Size(526, 186);
            this.panel_Back.TabIndex = 0;
            // 
            // labelwaitlast
            // 
            this.labelwaitlast.AutoSize = true;
            this.labelwaitlast.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.labelwaitlast.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.labelwaitlast.Location = new System.Drawing.Point(306, 80);
            this.labelwaitlast.Name = "labelwaitlast";
            this.labelwaitlast.Size = new System.Drawing.Size(58, 21);
            this.labelwaitlast.TabIndex = 10;
            this.labelwaitlast.Text = "。。。";
            // 
            // labelWait
            // 
            this.labelWait.AutoSize = true;
            this.labelWait.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.labelWait.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.labelWait.Location = new System.Drawing.Point(188, 86);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(122, 21);
            this.labelWait.TabIndex = 9;
            this.labelWait.Text = "正在努力下载中";
            // 
            // label_MAOHAO2
            // 
            this.label_MAOHAO2.AutoSize = true;
            this.label_MAOHAO2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_MAOHAO2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.label_MAOHAO2.Location = new System.Drawing.Point(100, 91);
            this.label_MAOHAO2.Name = "label_MAOHAO2";
            this.label_MAOHAO2.Size = new System.Drawing.Size(102, 21);
            this.label_MAOHAO2.TabIndex = 8;
            this.label_MAOHAO2.Text = "请输入PIN码";
            // 
            // label_MAOHAO1
            // 
            this.label_MAOHAO1.AutoSize = true;
            this.label_MAOHAO1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_MAOHAO1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.label_MAOHAO1.Location = new System.Drawing.Point(200, 63);
            this.label_MAOHAO1.Name = "label_MAOHAO1";
            this.label_MAOHAO1.Size = new System.Drawing.Size(14, 21);
            this.label_MAOHAO1.TabIndex = 7;
            this.label_MAOHAO1.Text = ":";
            // 
            // label_Pin
            // 
            this.label_Pin.AutoSize = true;
            this.label_Pin.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Pin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.label_Pin.Location = new System.Drawing.Point(200, 90);
            this.label_Pin.Name = "label_Pin";
            this.label_Pin.Size = new System.Drawing.Size(14, 21);
            this.label_Pin.TabIndex = 6;
            this.label_Pin.Text = ":";
            this.label_Pin.Click += new System.EventHandler(this.label_Pin_Click);
            // 
            // textBox_Pin
            // 
            this.textBox_Pin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(217)))), ((int)(((byte)(217)))));
            this.textBox_Pin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_Pin.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_Pin.Location = new System.Drawing.Point(222, 92);
            this.textBox_Pin.Name = "textBox_Pin";
            this.textBox_Pin.Size = new System.Drawing.Size(166, 25);
            this.textBox_Pin.TabIndex = 0;
            // 
            // label_shenzhen
            // 
            this.label_shenzhen.AutoSize = true;
            this.label_shenzhen.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_shenzhen.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.label_shenzhen.Location = new System.Drawing.Point(219, 64);
            this.label_shenzhen.Name = "label_shenzhen";
            this.label_shenzhen.Size = new System.Drawing.Size(0, 21);
            this.label_shenzhen.TabIndex = 4;
            this.label_shenzhen.Click += new System.EventHandler(this.label_shenzhen_Click);
            // 
            // button_download
            // 
            this.button_download.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(107)))), ((int)(((byte)(228)))));
            this.button_download.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.button_download.FlatAppearance.BorderSize = 0;
            this.button_download.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_download.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_download.ForeColor = System.Drawing.Color.White;
            this.button_download.Location = new System.Drawing.Point(277, 135);
            this.button_download.Margin = new System.Windows.Forms.Padding(0);
            this.button_download.Name = "button_download";
            this.button_download.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.button_download.Size = new System.Drawing.Size(70, 28);
            this.button_download.TabIndex = 2;
            this.button_download.Text = "确    定";
            this.button_download.UseVisualStyleBackColor = false;
            this.button_download.Click += new System.EventHandler(this.button_download_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(107)))), ((int)(((byte)(228)))));
            this.button_cancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.button_cancel.FlatAppearance.BorderSize = 0;
            this.button_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_cancel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_cancel.ForeColor = System.Drawing.Color.White;
            this.button_cancel.Location = new System.Drawing.Point(169, 135);
            this.button_cancel.Margin = new System.Windows.Forms.Padding(0);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.button_cancel.Size = new System.Drawing.Size(70, 28);
            this.button_cancel.TabIndex = 2;
            this.button_cancel.Text = "上一步";
            this.button_cancel.UseVisualStyleBackColor = false;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // label_tips
            // 
            this.label_tips.AutoSize = true;
            this.label_tips.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_tips.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.label_tips.Location = new System.Drawing.Point(100, 64);
            this.label_tips.Name = "label_tips";
            this.label_tips.Size = new System.Drawing.Size(89, 21);
            this.label_tips.TabIndex = 1;
            this.label_tips.Text = "机 构 名 称";
            this.label_tips.Click += new System.EventHandler(this.label_tips_Click);
            // 
            // label_notice
            // 
            this.label_notice.AutoSize = true;
            this.label_notice.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_notice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(104)))), ((int)(((byte)(227)))));
            this.label_notice.Location = new System.Drawing.Point(188, 20);
            this.label_notice.Name = "label_notice";
            this.label_notice.Size = new System.Drawing.Size(164, 26);
            this.label_notice.TabIndex = 0;
            this.label_notice.Text = "下载电子营业执照";
            // 
            // LicDownloadProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(530, 190);
            this.Controls.Add(this.panel_Back);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LicDownloadProcess";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LicDownloadProcess";
            this.Activated += new System.EventHandler(this.LicDownloadProcess_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LicDownloadProcess_FormClosing);
            this.Load += new System.EventHandler(this.LicDownloadProcess_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LicDownloadProcess_KeyPress);
            this.panel_Back.ResumeLayout(false);
            this.panel_Back.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
