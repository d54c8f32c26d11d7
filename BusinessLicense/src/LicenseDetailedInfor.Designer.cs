namespace BusinessLicense
{
    partial class LicenseDetailedInfor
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
            this.listView_Infor = new System.Windows.Forms.ListView();
            this.columnHeader_Name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Value = new System.Windows.Forms.ColumnHeader();
            this.btn_Closed = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView_Infor
            // 
            this.listView_Infor.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Name,
            this.columnHeader_Value});
            this.listView_Infor.FullRowSelect = true;
            this.listView_Infor.GridLines = true;
            this.listView_Infor.Location = new System.Drawing.Point(12, 12);
            this.listView_Infor.Name = "listView_Infor";
            this.listView_Infor.Size = new System.Drawing.Size(560, 400);
            this.listView_Infor.TabIndex = 0;
            this.listView_Infor.UseCompatibleStateImageBehavior = false;
            this.listView_Infor.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Name
            // 
            this.columnHeader_Name.Text = "项目";
            this.columnHeader_Name.Width = 130;
            // 
            // columnHeader_Value
            // 
            this.columnHeader_Value.Text = "内容";
            this.columnHeader_Value.Width = 420;
            // 
            // btn_Closed
            // 
            this.btn_Closed.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Closed.Location = new System.Drawing.Point(497, 420);
            this.btn_Closed.Name = "btn_Closed";
            this.btn_Closed.Size = new System.Drawing.Size(75, 25);
            this.btn_Closed.TabIndex = 1;
            this.btn_Closed.Text = "关闭";
            this.btn_Closed.UseVisualStyleBackColor = true;
            this.btn_Closed.Click += new System.EventHandler(this.btn_Closed_Click);
            // 
            // LicenseDetailedInfor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Closed;
            this.ClientSize = new System.Drawing.Size(584, 455);
            this.Controls.Add(this.btn_Closed);
            this.Controls.Add(this.listView_Infor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseDetailedInfor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "营业执照详细信息";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView listView_Infor;
        private System.Windows.Forms.ColumnHeader columnHeader_Name;
        private System.Windows.Forms.ColumnHeader columnHeader_Value;
        private System.Windows.Forms.Button btn_Closed;
    }
}
