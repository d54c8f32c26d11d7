/*
 * Main window. On load it registers for device-change notifications and calls FindUSBKey, which
 * reads the recorded CA type and maps it through getCertTypeClass. For one type it also picks a
 * device serial, then enables the buttons and fills the labels. WndProc reruns FindUSBKey on
 * device arrival or removal. The two dialogs receive odctype and m_deviceSN, and the window
 * refreshes after them. The notification handle is released when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.COM;
using ValviRa.Windows.COM.NETCA;
using ValviRa.Windows.COM.NETCA.RegCACerts;
using ValviRa.Windows.MainForm.NORVOBEXUpdate;
using ValviRa.Windows.MainForm.ToolbarForm;
using USBNotify = ValviRa.Windows.MainForm.USBNotification.USBNotification;

namespace ValviRa.Windows.MainForm
{
    /// <summary>
    /// 主窗口：显示插入的 Key 的厂商和机构名称，打开执照下载和更新窗口，Key 插拔时重新查找
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>当前 Key 的 CA 类型，没有 Key 时为空</summary>
        public string odctype = "";
        /// <summary>当前 NETCA Key 的序列号</summary>
        public string m_deviceSN = "";

        /// <summary>
        /// Handle returned by EnableNotifications; it stays zero if registration never happened,
        /// which the close handler checks.
        /// </summary>
        private IntPtr m_hNotify = IntPtr.Zero;
        private Label label_Key;
        private Label label_Org;
        private Button button_Download;
        private Button button_Update;

        public FormMain()
        {
            InitializeComponent();
        }

        #region Key 查找
        /// <summary>
        /// 查找插入的 Key：厂商、序列号（多个 NETCA Key 时由用户选择）和机构名称
        /// </summary>
        public void FindUSBKey()
        {
            // Cleared on every pass so a serial from a removed key is neither shown nor passed to
            // the dialogs.
            m_deviceSN = "";
            odctype = getCertTypeClass.getNORVOBEXTypeFun(ComClass.getNORVOBEXType());
            if (odctype == "NETCA")
            {
                // The UI flag lets the library prompt the user when several devices are present. A
                // zero handle (no device or cancelled) leaves the serial empty.
                IntPtr hDevice = GetNetcaCerts.NetcaCrypto_GetDevice(GetNetcaCerts.UIFLAG_SHOWUI, IntPtr.Zero);
                if (hDevice != IntPtr.Zero)
                {
                    m_deviceSN = NetaUSBKeyManager.getDeviceSN(hDevice);
                    // The device handle is freed right after reading the serial; only the serial
                    // string is kept.
                    Interop.NetcaPKICryptoFreeDevice(hDevice);
                }
            }
            // An empty type means no key was found. The buttons are disabled so neither dialog can
            // open with an empty type.
            bool bFound = odctype != "";
            button_Download.Enabled = bFound;
            button_Update.Enabled = bFound;
            if (!bFound)
            {
                label_Key.Text = "未检测到USBKey，请插入USBKey";
                label_Org.Text = "";
                return;
            }
            label_Key.Text = "当前USBKey：" + odctype + (m_deviceSN != "" ? "（" + m_deviceSN + "）" : "");
            string[] jgdm = CommonClass_MainForm.getJGDM(odctype, m_deviceSN);
            // The getJGDM sentinels "-1" and "-2" are shown as a fixed message instead of the raw
            // value.
            label_Org.Text = "机构名称：" + (jgdm[1] == "-1" || jgdm[1] == "-2" ? "未读取到机构信息" : jgdm[1]);
        }
        #endregion

        #region 控件事件
        private void FormMain_Load(object sender, EventArgs e)
        {
            // Registration happens in Load because the window handle exists by then; the first
            // search runs afterwards so the initial state is shown.
            m_hNotify = USBNotify.EnableNotifications(this.Handle);
            FindUSBKey();
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_hNotify != IntPtr.Zero)
            {
                USBNotify.DisableNotifications(m_hNotify);
            }
        }

        /// <summary>
        /// 下载电子营业执照；“上一步”（Retry）回到主窗口
        /// </summary>
        private void button_Download_Click(object sender, EventArgs e)
        {
            using (LicDownloadProcess frm = new LicDownloadProcess(odctype, m_deviceSN))
            {
                // Only OK triggers a re-scan; Retry or any other result leaves the labels as they
                // were.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    FindUSBKey();
                }
            }
        }

        private void button_Update_Click(object sender, EventArgs e)
        {
            using (UpdateShow frm = new UpdateShow(odctype, m_deviceSN))
            {
                frm.ShowDialog(this);
            }
            // Refreshes whatever the dialog returned, because the update may have changed the data
            // on the key.
            FindUSBKey();
        }

        /// <summary>
        /// USB 设备插入或移除时重新查找 Key
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first. After it, only arrival and remove-complete events
            // trigger a search; other device-change codes are ignored.
            base.WndProc(ref m);
            if (m.Msg == (int)USBNotify.WM_DEVICECHANGE)
            {
                // Converting through ToInt64 keeps the comparison valid in both 32- and 64-bit
                // processes.
                long wParam = m.WParam.ToInt64();
                if (wParam == USBNotify.DBT_DEVICEARRIVAL || wParam == USBNotify.DBT_DEVICEREMOVECOMPLETE)
                {
                    FindUSBKey();
                }
            }
        }
        #endregion

        private void InitializeComponent()
        {
            this.label_Key = new Label();
            this.label_Org = new Label();
            this.button_Download = new Button();
            this.button_Update = new Button();
            this.SuspendLayout();
            Font font = new Font("微软雅黑", 12F);
            Color blue = Color.FromArgb(41, 104, 227);
            // 
            // label_Key
            // 
            this.label_Key.AutoSize = true;
            this.label_Key.Font = font;
            this.label_Key.ForeColor = blue;
            this.label_Key.Location = new Point(30, 30);
            this.label_Key.Name = "label_Key";
            // 
            // label_Org
            // 
            this.label_Org.AutoSize = true;
            this.label_Org.Font = font;
            this.label_Org.ForeColor = blue;
            this.label_Org.Location = new Point(30, 70);
            this.label_Org.Name = "label_Org";
            // 
            // button_Download
            // 
            this.button_Download.Font = font;
            this.button_Download.Location = new Point(30, 130);
            this.button_Download.Name = "button_Download";
            this.button_Download.Size = new Size(200, 36);
            this.button_Download.Text = "下载电子营业执照";
            this.button_Download.Click += new EventHandler(this.button_Download_Click);
            // 
            // button_Update
            // 
            this.button_Update.Font = font;
            this.button_Update.Location = new Point(250, 130);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new Size(200, 36);
            this.button_Update.Text = "更新执照和代码证";
            this.button_Update.Click += new EventHandler(this.button_Update_Click);
            // 
            // FormMain
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(480, 200);
            this.Controls.Add(this.label_Key);
            this.Controls.Add(this.label_Org);
            this.Controls.Add(this.button_Download);
            this.Controls.Add(this.button_Update);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "电子营业执照客户端";
            this.Load += new EventHandler(this.FormMain_Load);
            this.FormClosed += new FormClosedEventHandler(this.FormMain_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
