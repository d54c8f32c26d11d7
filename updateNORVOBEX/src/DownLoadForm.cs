/*
 * Shows a borderless dialog that downloads the client package on a background thread and closes
 * with the result. Load starts the worker, which calls CommonClass.DownLoadFile with the URL and
 * directory fields and the progress controls, then posts ThreadExitEvent back to the form thread.
 * The post and FormClosing both hold CommonClass.AbortLock around the shared GAbortDownLoadEvent
 * flag, so once closing has raised the flag the worker posts nothing. After the dialog closes, the
 * caller reads DialogResult and DownLoadOk: OK with the download outcome, or Cancel with false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace updateNORVOBEX
{
    /// <summary>
    /// Borderless dialog that runs the package download on a worker thread and closes with the
    /// outcome in DownLoadOk.
    /// </summary>
    public class DownLoadForm : Form
    {
        #region 变量区
        /// <summary>
        /// Outcome read by the caller; it is false after a failed download, an exception or a
        /// cancel.
        /// </summary>
        public bool DownLoadOk;
        /// <summary>
        /// Becomes true when ThreadExitEvent runs; the cancel path then sets it back to false.
        /// </summary>
        public bool LogicEvent;
        private Thread m_thread;

        private IContainer components;
        private Label label_Rate;
        private Panel panel1;
        private Label label1;
        private Button button_Cancel;
        private PictureBox pictureBox_proload;
        private PictureBox pictureBox_proBk;
        private Label label2;

        #region Windows.Api
        public const int MB_SETFOREGROUND = 0x00010000; // Message box在最上层
        public const int MB_ICONEXCLAMATION = 0x00000030;
        public const int MB_OK = 0x00000000;

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "MessageBox")]
        public static extern int MessageBox(int h, string m, string c, int type);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        private static extern int ReleaseCapture();

        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 2;
        #endregion
        #endregion

        /// <summary>
        /// Runs on the form thread, either posted by the worker or called from the cancel button;
        /// the Close here fires FormClosing.
        /// </summary>
        public void ThreadExitEvent(bool bOk)
        {
            LogicEvent = true;
            DownLoadOk = bOk;
            DialogResult = DialogResult.OK;
            Close();            
        }

        #region 构造函数
        /// <summary>
        /// Both fields are read by the worker thread started in Load, so they must be set before
        /// the form is shown.
        /// </summary>
        public string _norvobexUrl = ""; //最新客户端安装包链接
        public string _strExeDir = ""; //应用程序目录
        public DownLoadForm()
        {
            InitializeComponent();
        }

        public void RunDownLoadThread()
        {
            try
            {
                bool bOk = CommonClass.DownLoadFile(_norvobexUrl, _strExeDir, pictureBox_proload, label_Rate);
                ThreadExitOnFormThread(bOk);
            }
            catch (System.Exception ex)
            {
                // The native message box needs no owner window, so it can be shown straight from
                // the worker thread.
                MessageBox(0, "下载文件过程异常:" + ex.Message, "软件升级", MB_SETFOREGROUND | MB_ICONEXCLAMATION | MB_OK);
                ThreadExitOnFormThread(false);
            }
        }

        /// <summary>
        /// 下载线程结束时在窗体线程上执行 ThreadExitEvent；窗体已在关闭（取消或关闭窗口）时不再执行，结果由关闭它的操作决定
        /// </summary>
        private void ThreadExitOnFormThread(bool bOk)
        {
            // Holding the lock makes the flag check and the post a single step, so FormClosing
            // cannot raise the flag between them.
            lock (CommonClass.AbortLock)
            {
                if (!CommonClass.GAbortDownLoadEvent)
                {
                    // BeginInvoke returns at once; a blocking Invoke could wait on a form thread
                    // that is itself waiting for this lock in FormClosing.
                    BeginInvoke(new Action<bool>(ThreadExitEvent), bOk);
                }
            }
        }

        private void DownLoadForm_Load(object sender, EventArgs e)
        {
            // Started from Load so the window already has a handle when the worker posts to it.
            m_thread = new Thread(RunDownLoadThread);
            m_thread.Start();
        }
        #endregion

        #region 事件处理与对外接口
        private void DownLoadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            lock (CommonClass.AbortLock)
            {
                if (m_thread.IsAlive)
                {
                    // Closing only raises the shared abort flag; the worker thread itself is not
                    // stopped here, but it no longer posts to the form.
                    CommonClass.GAbortDownLoadEvent = true;
                }
            }
        }

        private void progressBar_DownLoad_Click(object sender, EventArgs e)
        {

        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Confirmation is asked only until the worker has reported back.
            if (!LogicEvent)
            {
                // Any answer but Yes keeps the dialog open and the download running.
                if (System.Windows.Forms.MessageBox.Show("升级包正在下载中，你确定要退出？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                {
                    return;
                }
            }
            
            // ThreadExitEvent leaves LogicEvent true and the dialog result OK; both are
            // overwritten next so the caller sees Cancel.
            ThreadExitEvent(false);
            LogicEvent = false;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void DownLoadForm_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            // Posing the click as a caption hit lets Windows drag the borderless form; mouse
            // capture must be released first.
            SendMessage(this.Handle.ToInt32(), WM_NCLBUTTONDOWN, HTCAPTION, 0);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout; pictureBox_proload starts at zero width, capped at 466 pixels,
        /// over its background strip.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DownLoadForm));
            this.label_Rate = new Label();
            this.panel1 = new Panel();
            this.label2 = new Label();
            this.pictureBox_proload = new PictureBox();
            this.pictureBox_proBk = new PictureBox();
            this.label1 = new Label();
            this.button_Cancel = new Button();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox_proload)).BeginInit();
            ((ISupportInitialize)(this.pictureBox_proBk)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Rate
            // 
            this.label_Rate.AutoSize = true;
            this.label_Rate.BackColor = Color.Transparent;
            this.label_Rate.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label_Rate.ForeColor = Color.FromArgb(39, 170, 244);
            this.label_Rate.Location = new Point(262, 15);
            this.label_Rate.Name = "label_Rate";
            this.label_Rate.Size = new Size(42, 27);
            this.label_Rate.TabIndex = 1;
            this.label_Rate.Text = "0%";
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.WhiteSmoke;
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.pictureBox_proload);
            this.panel1.Controls.Add(this.pictureBox_proBk);
            this.panel1.Controls.Add(this.label_Rate);
            this.panel1.Location = new Point(0, 38);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(566, 122);
            this.panel1.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = Color.FromArgb(123, 123, 123);
            this.label2.Location = new Point(225, 81);
            this.label2.Name = "label2";
            this.label2.Size = new Size(123, 21);
            this.label2.TabIndex = 4;
            this.label2.Text = "下载升级包中 ...";
            // 
            // pictureBox_proload
            // 
            this.pictureBox_proload.BackColor = Color.FromArgb(224, 224, 224);
            this.pictureBox_proload.BackgroundImage = ((Image)(resources.GetObject("pictureBox_proload.BackgroundImage")));
            this.pictureBox_proload.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox_proload.Location = new Point(64, 55);
            this.pictureBox_proload.MaximumSize = new Size(466, 12);
            this.pictureBox_proload.Name = "pictureBox_proload";
            this.pictureBox_proload.Size = new Size(0, 12);
            this.pictureBox_proload.TabIndex = 3;
            this.pictureBox_proload.TabStop = false;
            // 
            // pictureBox_proBk
            // 
            this.pictureBox_proBk.BackgroundImage = ((Image)(resources.GetObject("pictureBox_proBk.BackgroundImage")));
            this.pictureBox_proBk.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox_proBk.Location = new Point(64, 54);
            this.pictureBox_proBk.Name = "pictureBox_proBk";
            this.pictureBox_proBk.Size = new Size(464, 14);
            this.pictureBox_proBk.TabIndex = 2;
            this.pictureBox_proBk.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(208, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size(158, 21);
            this.label1.TabIndex = 3;
            this.label1.Text = "ODC客户端软件升级";
            // 
            // button_Cancel
            // 
            this.button_Cancel.BackColor = Color.FromArgb(23, 136, 196);
            this.button_Cancel.BackgroundImage = ((Image)(resources.GetObject("button_Cancel.BackgroundImage")));
            this.button_Cancel.FlatAppearance.BorderColor = Color.FromArgb(23, 136, 196);
            this.button_Cancel.FlatAppearance.BorderSize = 0;
            this.button_Cancel.FlatStyle = FlatStyle.Flat;
            this.button_Cancel.Location = new Point(524, 5);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(30, 24);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.UseVisualStyleBackColor = false;
            this.button_Cancel.Click += new EventHandler(this.button_Cancel_Click);
            // 
            // DownLoadForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(23, 136, 196);
            this.ClientSize = new Size(566, 160);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownLoadForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ODC客户端软件升级";
            this.FormClosing += new FormClosingEventHandler(this.DownLoadForm_FormClosing);
            this.Load += new EventHandler(this.DownLoadForm_Load);
            this.MouseDown += new MouseEventHandler(this.DownLoadForm_MouseDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox_proload)).EndInit();
            ((ISupportInitialize)(this.pictureBox_proBk)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
