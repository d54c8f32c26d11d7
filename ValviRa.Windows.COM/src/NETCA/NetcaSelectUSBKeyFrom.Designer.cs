namespace ValviRa.Windows.COM.NETCA
{
    partial class NetcaSelectUSBKeyFrom
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseUSBKeyResource();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetcaSelectUSBKeyFrom));
            this.imageList_Cert = new System.Windows.Forms.ImageList(this.components);
            this.panel_device = new System.Windows.Forms.Panel();
            this.pictureBox_Close = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Close)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList_Cert
            // 
            this.imageList_Cert.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Cert.ImageStream")));
            this.imageList_Cert.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Cert.Images.SetKeyName(0, "cert.png");
            // 
            // panel_device
            // 
            this.panel_device.AutoSize = true;
            this.panel_device.Location = new System.Drawing.Point(2, 29);
            this.panel_device.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.panel_device.Name = "panel_device";
            this.panel_device.Size = new System.Drawing.Size(459, 87);
            this.panel_device.TabIndex = 0;
            // 
            // pictureBox_Close
            // 
            this.pictureBox_Close.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_Close.BackgroundImage")));
            this.pictureBox_Close.Location = new System.Drawing.Point(431, 1);
            this.pictureBox_Close.Name = "pictureBox_Close";
            this.pictureBox_Close.Size = new System.Drawing.Size(29, 22);
            this.pictureBox_Close.TabIndex = 1;
            this.pictureBox_Close.TabStop = false;
            this.pictureBox_Close.Click += new System.EventHandler(this.pictureBox_Close_Click);
            this.pictureBox_Close.MouseEnter += new System.EventHandler(this.pictureBox_Close_MouseEnter);
            this.pictureBox_Close.MouseLeave += new System.EventHandler(this.pictureBox_Close_MouseLeave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(12, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "选择连接的设备";
            // 
            // NetcaSelectUSBKeyFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(464, 125);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox_Close);
            this.Controls.Add(this.panel_device);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NetcaSelectUSBKeyFrom";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择连接的设备证书";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.NetcaSelectUSBKeyFrom_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NetcaSelectUSBKeyFrom_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Close)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList imageList_Cert;
        private System.Windows.Forms.Panel panel_device;
        private System.Windows.Forms.PictureBox pictureBox_Close;
        private System.Windows.Forms.Label label1;
    }
}
