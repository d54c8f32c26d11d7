/*
 * Refreshes the business licence and the organisation code copy held on a key for the CA type
 * given to the constructor. Clicking Update checks the PIN on this form where one is asked for,
 * then handles the licence and then the copy through UpdateOne. For each item, UpdateOne fetches
 * data from the service through GetUpdate, sorts the reply into a message or data to write, and
 * passes data to the CA-specific setter in SetUpdate. Each label ends up showing that item's
 * outcome. Exceptions are logged and shown as text rather than thrown.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.COM.BJCA;
using ValviRa.Windows.COM.SZCA;
using ValviRa.Windows.COM.NETCA.EnvelopeDecrypt;
using ValviRa.Windows.MainForm.ToolbarForm;

namespace ValviRa.Windows.MainForm.NORVOBEXUpdate
{
    /// <summary>
    /// 更新窗口：按当前 CA 类型先更新 Key 中的电子营业执照，再更新组织机构代码副本，显示每一项的结果或服务返回的信息
    /// </summary>
    public class UpdateShow : Form
    {
        /// <summary>
        /// CA type that picks the branch in GetUpdateFromService and SetUpdate; any other value
        /// makes the fetch return "", so both items show the bad-reply message.
        /// </summary>
        public string odctype = "";
        /// <summary>
        /// Passed only to the NETCA fetch and write calls.
        /// </summary>
        public string m_deviceSN = "";

        private Label label_Lic;
        private Label label_Copy;
        private Label label_Pin;
        private TextBox textBox_Pin;
        private Button button_Update;
        private Button button_Close;

        public UpdateShow(string type, string deviceSN)
        {
            odctype = type;
            m_deviceSN = deviceSN;
            InitializeComponent();
            // NETCA、GDCA 写入时由各自的 PIN 窗口验证；SZCA、BJCA 在本窗口输入 PIN
            label_Pin.Visible = textBox_Pin.Visible = (type == "SZCA" || type == "BJCA");
        }

        #region 更新
        private void button_Update_Click(object sender, EventArgs e)
        {
            // The box is visible only for SZCA and BJCA, so the else branch of the ternary is
            // always BJCA. A wrong PIN returns here before any service call is made.
            if (textBox_Pin.Visible && !(odctype == "SZCA" ? SZCA_Com.VerifyPin(textBox_Pin.Text) : BJCA_COM.VerifyPin(textBox_Pin.Text)))
            {
                MessageBox.Show("PIN码错误，请重新输入！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // UpdateOne catches its own exceptions, so the line that re-enables the button is
            // always reached.
            button_Update.Enabled = false;
            label_Lic.Text = "电子营业执照：" + UpdateOne(true);
            // The copy is still attempted when the licence fails; each label reports its own item.
            label_Copy.Text = "组织机构代码副本：" + UpdateOne(false);
            // Runs after both items, whatever their outcome.
            EnvelopOpeator.ClearCachePin();
            button_Update.Enabled = true;
        }

        /// <summary>
        /// 取一项更新并写入 Key，返回要显示的结果
        /// </summary>
        private string UpdateOne(bool isLic)
        {
            try
            {
                // Reply cases: null means the service could not be reached, "" means a bad reply,
                // and an entry of noDataResults is shown as-is. Anything else is treated as the
                // envelope to write.
                string result = GetUpdate(isLic);
                if (result == null)
                {
                    return "远程服务链接失败，请查看网络是否正常连接";
                }
                if (result == "")
                {
                    return "更新返回信息有误，请联系客服稍后再试！";
                }
                // A reply found in this list is a message rather than data, so it is displayed and
                // nothing is written to the key.
                if (Array.IndexOf(LicDownloadProcess.noDataResults, result) >= 0)
                {
                    return result;
                }
                // For example, a NETCA setter returning 1, or a GDCA setter returning 0, shows
                // success; any other code shows the PIN hint.
                return SetUpdate(isLic, result) ? "更新成功！" : "写入失败：请查看PIN码是否正确！";
            }
            catch (Exception ex)
            {
                // The log line names the CA type and the item, while the label shows only the
                // exception message.
                LogHelper.WriteLog(typeof(UpdateShow), odctype + (isLic ? "营业执照" : "代码副本") + "更新失败：" + ex.Message);
                return "更新失败：" + ex.Message;
            }
        }

        /// <summary>
        /// 服务调用不带窗口的同步上下文：Mono 的 HTTP 请求会把完成回调送回正被本调用阻塞的窗口线程
        /// </summary>
        private string GetUpdate(bool isLic)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            // The window's context is cleared only for the duration of the service call.
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                return GetUpdateFromService(isLic);
            }
            finally
            {
                // The saved context is restored even if the call throws, so later UI code on this
                // thread keeps its context.
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        private string GetUpdateFromService(bool isLic)
        {
            switch (odctype)
            {
                case "NETCA":
                    return isLic ? LicAndCopyUpdate.GetLicUpdate_NETCA(m_deviceSN) : LicAndCopyUpdate.GetCopyUpdate_NETCA(m_deviceSN);
                case "GDCA":
                    return isLic ? LicAndCopyUpdate.GetLicUpdate_GDCA() : LicAndCopyUpdate.GetCopyUpdate_GDCA();
                case "SZCA":
                    return isLic ? LicAndCopyUpdate.GetLicUpdate_SZCA() : LicAndCopyUpdate.GetCopyUpdate_SZCA();
                case "BJCA":
                    return isLic ? LicAndCopyUpdate.GetLicUpdate_BJCA() : LicAndCopyUpdate.GetCopyUpdate_BJCA();
                default:
                    // The empty string makes UpdateOne show the bad-reply message for an unknown
                    // CA type.
                    return "";
            }
        }

        /// <summary>
        /// 把服务返回的数字信封写入 Key；NETCA 成功为 1，其余为 0
        /// </summary>
        private bool SetUpdate(bool isLic, string envelop)
        {
            // Success codes differ: NETCA reports success as 1 and the other types as 0. An
            // unknown type counts as a failed write.
            switch (odctype)
            {
                case "NETCA":
                    return 1 == (isLic ? LicAndCopyUpdate.SetLic_NETCA(envelop, true, m_deviceSN) : LicAndCopyUpdate.SetCopy_NETCA(envelop, true, m_deviceSN));
                case "GDCA":
                    return 0 == (isLic ? LicAndCopyUpdate.SetLic_GDCA(envelop, true) : LicAndCopyUpdate.SetCopy_GDCA(envelop, true));
                case "SZCA":
                    return 0 == (isLic ? LicAndCopyUpdate.SetLic_SZCA(envelop) : LicAndCopyUpdate.SetCopy_SZCA(envelop));
                case "BJCA":
                    return 0 == (isLic ? LicAndCopyUpdate.SetLic_BJCA(envelop) : LicAndCopyUpdate.SetCopy_BJCA(envelop));
                default:
                    return false;
            }
        }
        #endregion

        private void button_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label_Lic = new Label();
            this.label_Copy = new Label();
            this.label_Pin = new Label();
            this.textBox_Pin = new TextBox();
            this.button_Update = new Button();
            this.button_Close = new Button();
            this.SuspendLayout();
            Font font = new Font("微软雅黑", 12F);
            Color blue = Color.FromArgb(41, 104, 227);
            // 
            // label_Lic
            // 
            this.label_Lic.AutoSize = true;
            this.label_Lic.Font = font;
            this.label_Lic.ForeColor = blue;
            this.label_Lic.Location = new Point(30, 30);
            this.label_Lic.Name = "label_Lic";
            this.label_Lic.Text = "电子营业执照：";
            // 
            // label_Copy
            // 
            this.label_Copy.AutoSize = true;
            this.label_Copy.Font = font;
            this.label_Copy.ForeColor = blue;
            this.label_Copy.Location = new Point(30, 70);
            this.label_Copy.Name = "label_Copy";
            this.label_Copy.Text = "组织机构代码副本：";
            // 
            // label_Pin
            // 
            this.label_Pin.AutoSize = true;
            this.label_Pin.Font = font;
            this.label_Pin.ForeColor = blue;
            this.label_Pin.Location = new Point(30, 110);
            this.label_Pin.Name = "label_Pin";
            this.label_Pin.Text = "请输入PIN码：";
            // 
            // textBox_Pin
            // 
            this.textBox_Pin.Location = new Point(150, 110);
            this.textBox_Pin.Name = "textBox_Pin";
            this.textBox_Pin.Size = new Size(160, 25);
            this.textBox_Pin.UseSystemPasswordChar = true;
            // 
            // button_Update
            // 
            this.button_Update.Font = font;
            this.button_Update.Location = new Point(130, 160);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new Size(100, 36);
            this.button_Update.Text = "更    新";
            this.button_Update.Click += new EventHandler(this.button_Update_Click);
            // 
            // button_Close
            // 
            this.button_Close.Font = font;
            this.button_Close.Location = new Point(250, 160);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new Size(100, 36);
            this.button_Close.Text = "关    闭";
            this.button_Close.Click += new EventHandler(this.button_Close_Click);
            // 
            // UpdateShow
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(520, 220);
            this.Controls.Add(this.label_Lic);
            this.Controls.Add(this.label_Copy);
            this.Controls.Add(this.label_Pin);
            this.Controls.Add(this.textBox_Pin);
            this.Controls.Add(this.button_Update);
            this.Controls.Add(this.button_Close);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateShow";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "更新电子营业执照和组织机构代码副本";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
