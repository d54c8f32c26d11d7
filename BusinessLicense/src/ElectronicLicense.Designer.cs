namespace BusinessLicense
{
    partial class ElectronicLicense
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusinessLicense.ElectronicLicense));
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.btn_Closed = new System.Windows.Forms.Button();
            this.btn_DetailedInfor = new System.Windows.Forms.Button();
            this.btn_Export = new System.Windows.Forms.Button();
            this.btn_Print = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.EntRegNO_lable = new System.Windows.Forms.Label();
            this.EntName_lable = new System.Windows.Forms.Label();
            this.EntTypeCode_lable = new System.Windows.Forms.Label();
            this.LeRepName_lable = new System.Windows.Forms.Label();
            this.Addr_lable = new System.Windows.Forms.Label();
            this.EstDate_lable = new System.Windows.Forms.Label();
            this.AuthYear_lable = new System.Windows.Forms.Label();
            this.AuthMonth_lable = new System.Windows.Forms.Label();
            this.AuthDay_lable = new System.Windows.Forms.Label();
            this.RegOrgCode_lable = new System.Windows.Forms.Label();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // btn_Closed
            // 
            this.btn_Closed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Closed.FlatAppearance.BorderSize = 0;
            this.btn_Closed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Closed.Location = new System.Drawing.Point(615, 647);
            this.btn_Closed.Name = "btn_Closed";
            this.btn_Closed.Size = new System.Drawing.Size(95, 27);
            this.btn_Closed.TabIndex = 4;
            this.btn_Closed.UseVisualStyleBackColor = true;
            this.btn_Closed.Click += new System.EventHandler(this.btn_Closed_Click);
            this.btn_Closed.MouseEnter += new System.EventHandler(this.btn_Closed_MouseEnter);
            this.btn_Closed.MouseLeave += new System.EventHandler(this.btn_Closed_MouseLeave);
            // 
            // btn_DetailedInfor
            // 
            this.btn_DetailedInfor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_DetailedInfor.FlatAppearance.BorderSize = 0;
            this.btn_DetailedInfor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DetailedInfor.Location = new System.Drawing.Point(490, 647);
            this.btn_DetailedInfor.Name = "btn_DetailedInfor";
            this.btn_DetailedInfor.Size = new System.Drawing.Size(95, 27);
            this.btn_DetailedInfor.TabIndex = 3;
            this.btn_DetailedInfor.UseVisualStyleBackColor = true;
            this.btn_DetailedInfor.Click += new System.EventHandler(this.btn_DetailedInfor_Click);
            this.btn_DetailedInfor.MouseEnter += new System.EventHandler(this.btn_DetailedInfor_MouseEnter);
            this.btn_DetailedInfor.MouseLeave += new System.EventHandler(this.btn_DetailedInfor_MouseLeave);
            // 
            // btn_Export
            // 
            this.btn_Export.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Export.FlatAppearance.BorderSize = 0;
            this.btn_Export.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Export.Location = new System.Drawing.Point(363, 647);
            this.btn_Export.Name = "btn_Export";
            this.btn_Export.Size = new System.Drawing.Size(95, 27);
            this.btn_Export.TabIndex = 2;
            this.btn_Export.UseVisualStyleBackColor = true;
            this.btn_Export.Click += new System.EventHandler(this.btn_Export_Click);
            this.btn_Export.MouseEnter += new System.EventHandler(this.btn_Export_MouseEnter);
            this.btn_Export.MouseLeave += new System.EventHandler(this.btn_Export_MouseLeave);
            // 
            // btn_Print
            // 
            this.btn_Print.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_Print.FlatAppearance.BorderSize = 0;
            this.btn_Print.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Print.Location = new System.Drawing.Point(235, 647);
            this.btn_Print.Name = "btn_Print";
            this.btn_Print.Size = new System.Drawing.Size(94, 27);
            this.btn_Print.TabIndex = 1;
            this.btn_Print.UseVisualStyleBackColor = true;
            this.btn_Print.Click += new System.EventHandler(this.btn_Print_Click);
            this.btn_Print.MouseEnter += new System.EventHandler(this.btn_Print_MouseEnter);
            this.btn_Print.MouseLeave += new System.EventHandler(this.btn_Print_MouseLeave);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(942, 700);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // EntRegNO_lable
            // 
            this.EntRegNO_lable.AutoSize = true;
            this.EntRegNO_lable.BackColor = System.Drawing.Color.Transparent;
            this.EntRegNO_lable.Font = new System.Drawing.Font("Times New Roman", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EntRegNO_lable.Location = new System.Drawing.Point(660, 248);
            this.EntRegNO_lable.Name = "EntRegNO_lable";
            this.EntRegNO_lable.Size = new System.Drawing.Size(44, 17);
            this.EntRegNO_lable.TabIndex = 5;
            this.EntRegNO_lable.Text = "label1";
            // 
            // EntName_lable
            // 
            this.EntName_lable.AutoSize = true;
            this.EntName_lable.BackColor = System.Drawing.Color.Transparent;
            this.EntName_lable.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EntName_lable.Location = new System.Drawing.Point(306, 281);
            this.EntName_lable.Name = "EntName_lable";
            this.EntName_lable.Size = new System.Drawing.Size(56, 16);
            this.EntName_lable.TabIndex = 5;
            this.EntName_lable.Text = "label1";
            // 
            // EntTypeCode_lable
            // 
            this.EntTypeCode_lable.AutoSize = true;
            this.EntTypeCode_lable.BackColor = System.Drawing.Color.Transparent;
            this.EntTypeCode_lable.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EntTypeCode_lable.Location = new System.Drawing.Point(306, 313);
            this.EntTypeCode_lable.Name = "EntTypeCode_lable";
            this.EntTypeCode_lable.Size = new System.Drawing.Size(56, 16);
            this.EntTypeCode_lable.TabIndex = 5;
            this.EntTypeCode_lable.Text = "label1";
            // 
            // LeRepName_lable
            // 
            this.LeRepName_lable.AutoSize = true;
            this.LeRepName_lable.BackColor = System.Drawing.Color.Transparent;
            this.LeRepName_lable.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LeRepName_lable.Location = new System.Drawing.Point(306, 380);
            this.LeRepName_lable.Name = "LeRepName_lable";
            this.LeRepName_lable.Size = new System.Drawing.Size(56, 16);
            this.LeRepName_lable.TabIndex = 5;
            this.LeRepName_lable.Text = "label1";
            // 
            // Addr_lable
            // 
            this.Addr_lable.AutoSize = true;
            this.Addr_lable.BackColor = System.Drawing.Color.Transparent;
            this.Addr_lable.Font = new System.Drawing.Font("黑体", 12F);
            this.Addr_lable.Location = new System.Drawing.Point(306, 341);
            this.Addr_lable.MaximumSize = new System.Drawing.Size(550, 0);
            this.Addr_lable.Name = "Addr_lable";
            this.Addr_lable.Size = new System.Drawing.Size(56, 16);
            this.Addr_lable.TabIndex = 5;
            this.Addr_lable.Text = "label1";
            // 
            // EstDate_lable
            // 
            this.EstDate_lable.AutoSize = true;
            this.EstDate_lable.BackColor = System.Drawing.Color.Transparent;
            this.EstDate_lable.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.EstDate_lable.Location = new System.Drawing.Point(306, 412);
            this.EstDate_lable.Name = "EstDate_lable";
            this.EstDate_lable.Size = new System.Drawing.Size(56, 16);
            this.EstDate_lable.TabIndex = 5;
            this.EstDate_lable.Text = "label1";
            // 
            // AuthYear_lable
            // 
            this.AuthYear_lable.AutoSize = true;
            this.AuthYear_lable.BackColor = System.Drawing.Color.Transparent;
            this.AuthYear_lable.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.AuthYear_lable.Location = new System.Drawing.Point(612, 563);
            this.AuthYear_lable.Name = "AuthYear_lable";
            this.AuthYear_lable.Size = new System.Drawing.Size(56, 16);
            this.AuthYear_lable.TabIndex = 5;
            this.AuthYear_lable.Text = "label1";
            this.AuthYear_lable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AuthMonth_lable
            // 
            this.AuthMonth_lable.AutoSize = true;
            this.AuthMonth_lable.BackColor = System.Drawing.Color.Transparent;
            this.AuthMonth_lable.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.AuthMonth_lable.Location = new System.Drawing.Point(701, 563);
            this.AuthMonth_lable.Name = "AuthMonth_lable";
            this.AuthMonth_lable.Size = new System.Drawing.Size(56, 16);
            this.AuthMonth_lable.TabIndex = 5;
            this.AuthMonth_lable.Text = "lable1";
            this.AuthMonth_lable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AuthDay_lable
            // 
            this.AuthDay_lable.AutoSize = true;
            this.AuthDay_lable.BackColor = System.Drawing.Color.Transparent;
            this.AuthDay_lable.Font = new System.Drawing.Font("黑体", 12F);
            this.AuthDay_lable.Location = new System.Drawing.Point(752, 564);
            this.AuthDay_lable.Name = "AuthDay_lable";
            this.AuthDay_lable.Size = new System.Drawing.Size(56, 16);
            this.AuthDay_lable.TabIndex = 5;
            this.AuthDay_lable.Text = "lable1";
            this.AuthDay_lable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // RegOrgCode_lable
            // 
            this.RegOrgCode_lable.AutoSize = true;
            this.RegOrgCode_lable.BackColor = System.Drawing.Color.Transparent;
            this.RegOrgCode_lable.Font = new System.Drawing.Font("黑体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RegOrgCode_lable.Location = new System.Drawing.Point(666, 497);
            this.RegOrgCode_lable.Name = "RegOrgCode_lable";
            this.RegOrgCode_lable.Size = new System.Drawing.Size(69, 19);
            this.RegOrgCode_lable.TabIndex = 5;
            this.RegOrgCode_lable.Text = "label1";
            // 
            // ElectronicLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(942, 700);
            this.ControlBox = false;
            this.Controls.Add(this.Addr_lable);
            this.Controls.Add(this.AuthDay_lable);
            this.Controls.Add(this.AuthMonth_lable);
            this.Controls.Add(this.AuthYear_lable);
            this.Controls.Add(this.RegOrgCode_lable);
            this.Controls.Add(this.EstDate_lable);
            this.Controls.Add(this.LeRepName_lable);
            this.Controls.Add(this.EntTypeCode_lable);
            this.Controls.Add(this.EntName_lable);
            this.Controls.Add(this.EntRegNO_lable);
            this.Controls.Add(this.btn_Closed);
            this.Controls.Add(this.btn_DetailedInfor);
            this.Controls.Add(this.btn_Export);
            this.Controls.Add(this.btn_Print);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ElectronicLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ElectronicLicense_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ElectronicLicense_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
