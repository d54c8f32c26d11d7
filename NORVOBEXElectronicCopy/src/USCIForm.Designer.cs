using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
namespace NORVOBEXElectronicCopy
{
    public partial class USCIForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label usci;
        private System.Windows.Forms.Label pzjg;
        private System.Windows.Forms.Label jgmc;
        private System.Windows.Forms.Label jgdz;
        private System.Windows.Forms.Label jglx;
        private System.Windows.Forms.Label clsj;
        private System.Windows.Forms.Label yyqx1;
        private System.Windows.Forms.Label jyfw;
        private System.Windows.Forms.Label jgfr;
        private System.Windows.Forms.Label zczj;
        private System.Windows.Forms.Label yyqx2;
        private System.Windows.Forms.PictureBox PrintBtn;
        private System.Windows.Forms.PictureBox EscBtn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PrintDialog printDialog1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.Label jgdm;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USCIForm));
            this.usci = new System.Windows.Forms.Label();
            this.pzjg = new System.Windows.Forms.Label();
            this.jgmc = new System.Windows.Forms.Label();
            this.jgdz = new System.Windows.Forms.Label();
            this.jglx = new System.Windows.Forms.Label();
            this.clsj = new System.Windows.Forms.Label();
            this.yyqx1 = new System.Windows.Forms.Label();
            this.jyfw = new System.Windows.Forms.Label();
            this.jgfr = new System.Windows.Forms.Label();
            this.zczj = new System.Windows.Forms.Label();
            this.yyqx2 = new System.Windows.Forms.Label();
            this.PrintBtn = new System.Windows.Forms.PictureBox();
            this.EscBtn = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.jgdm = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.PrintBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EscBtn)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // usci
            // 
            this.usci.AutoSize = true;
            this.usci.BackColor = System.Drawing.Color.Transparent;
            this.usci.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.usci.ForeColor = System.Drawing.Color.Red;
            this.usci.Location = new System.Drawing.Point(147, 245);
            this.usci.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.usci.Name = "usci";
            this.usci.Size = new System.Drawing.Size(0, 17);
            this.usci.TabIndex = 0;
            // 
            // pzjg
            // 
            this.pzjg.BackColor = System.Drawing.Color.Transparent;
            this.pzjg.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.pzjg.Location = new System.Drawing.Point(399, 271);
            this.pzjg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.pzjg.Name = "pzjg";
            this.pzjg.Size = new System.Drawing.Size(159, 19);
            this.pzjg.TabIndex = 0;
            // 
            // jgmc
            // 
            this.jgmc.BackColor = System.Drawing.Color.Transparent;
            this.jgmc.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.jgmc.Location = new System.Drawing.Point(146, 296);
            this.jgmc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jgmc.Name = "jgmc";
            this.jgmc.Size = new System.Drawing.Size(411, 19);
            this.jgmc.TabIndex = 0;
            // 
            // jgdz
            // 
            this.jgdz.BackColor = System.Drawing.Color.Transparent;
            this.jgdz.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.jgdz.Location = new System.Drawing.Point(146, 320);
            this.jgdz.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jgdz.Name = "jgdz";
            this.jgdz.Size = new System.Drawing.Size(412, 70);
            this.jgdz.TabIndex = 0;
            // 
            // jglx
            // 
            this.jglx.BackColor = System.Drawing.Color.Transparent;
            this.jglx.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.jglx.Location = new System.Drawing.Point(146, 397);
            this.jglx.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jglx.Name = "jglx";
            this.jglx.Size = new System.Drawing.Size(412, 19);
            this.jglx.TabIndex = 0;
            // 
            // clsj
            // 
            this.clsj.BackColor = System.Drawing.Color.Transparent;
            this.clsj.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.clsj.Location = new System.Drawing.Point(147, 449);
            this.clsj.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.clsj.Name = "clsj";
            this.clsj.Size = new System.Drawing.Size(153, 19);
            this.clsj.TabIndex = 0;
            // 
            // yyqx1
            // 
            this.yyqx1.BackColor = System.Drawing.Color.Transparent;
            this.yyqx1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.yyqx1.Location = new System.Drawing.Point(147, 474);
            this.yyqx1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.yyqx1.Name = "yyqx1";
            this.yyqx1.Size = new System.Drawing.Size(153, 19);
            this.yyqx1.TabIndex = 0;
            // 
            // jyfw
            // 
            this.jyfw.BackColor = System.Drawing.Color.Transparent;
            this.jyfw.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.jyfw.Location = new System.Drawing.Point(146, 501);
            this.jyfw.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jyfw.Name = "jyfw";
            this.jyfw.Size = new System.Drawing.Size(412, 144);
            this.jyfw.TabIndex = 0;
            // 
            // jgfr
            // 
            this.jgfr.BackColor = System.Drawing.Color.Transparent;
            this.jgfr.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.jgfr.Location = new System.Drawing.Point(146, 424);
            this.jgfr.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jgfr.Name = "jgfr";
            this.jgfr.Size = new System.Drawing.Size(412, 19);
            this.jgfr.TabIndex = 0;
            // 
            // zczj
            // 
            this.zczj.BackColor = System.Drawing.Color.Transparent;
            this.zczj.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.zczj.Location = new System.Drawing.Point(398, 449);
            this.zczj.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.zczj.Name = "zczj";
            this.zczj.Size = new System.Drawing.Size(160, 19);
            this.zczj.TabIndex = 0;
            // 
            // yyqx2
            // 
            this.yyqx2.BackColor = System.Drawing.Color.Transparent;
            this.yyqx2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.yyqx2.Location = new System.Drawing.Point(398, 474);
            this.yyqx2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.yyqx2.Name = "yyqx2";
            this.yyqx2.Size = new System.Drawing.Size(160, 19);
            this.yyqx2.TabIndex = 0;
            // 
            // PrintBtn
            // 
            this.PrintBtn.Image = ((System.Drawing.Image)(resources.GetObject("PrintBtn.Image")));
            this.PrintBtn.Location = new System.Drawing.Point(187, 694);
            this.PrintBtn.Name = "PrintBtn";
            this.PrintBtn.Size = new System.Drawing.Size(95, 26);
            this.PrintBtn.TabIndex = 1;
            this.PrintBtn.TabStop = false;
            this.PrintBtn.Click += new System.EventHandler(this.PrintBtn_Click);
            this.PrintBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PrintBtn_MouseDown);
            this.PrintBtn.MouseLeave += new System.EventHandler(this.PrintBtn_MouseLeave);
            this.PrintBtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PrintBtn_MouseMove);
            this.PrintBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PrintBtn_MouseUp);
            // 
            // EscBtn
            // 
            this.EscBtn.Image = ((System.Drawing.Image)(resources.GetObject("EscBtn.Image")));
            this.EscBtn.Location = new System.Drawing.Point(331, 695);
            this.EscBtn.Name = "EscBtn";
            this.EscBtn.Size = new System.Drawing.Size(95, 26);
            this.EscBtn.TabIndex = 1;
            this.EscBtn.TabStop = false;
            this.EscBtn.Click += new System.EventHandler(this.EscBtn_Click);
            this.EscBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EscBtn_MouseDown);
            this.EscBtn.MouseLeave += new System.EventHandler(this.EscBtn_MouseLeave);
            this.EscBtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.EscBtn_MouseMove);
            this.EscBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.EscBtn_MouseUp);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.usci);
            this.panel1.Controls.Add(this.EscBtn);
            this.panel1.Controls.Add(this.jgdm);
            this.panel1.Controls.Add(this.PrintBtn);
            this.panel1.Controls.Add(this.jgmc);
            this.panel1.Controls.Add(this.pzjg);
            this.panel1.Controls.Add(this.yyqx2);
            this.panel1.Controls.Add(this.jgdz);
            this.panel1.Controls.Add(this.zczj);
            this.panel1.Controls.Add(this.jyfw);
            this.panel1.Controls.Add(this.jgfr);
            this.panel1.Controls.Add(this.jglx);
            this.panel1.Controls.Add(this.yyqx1);
            this.panel1.Controls.Add(this.clsj);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.MaximumSize = new System.Drawing.Size(612, 730);
            this.panel1.MinimumSize = new System.Drawing.Size(612, 730);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(612, 730);
            this.panel1.TabIndex = 2;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseUp);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // jgdm
            // 
            this.jgdm.BackColor = System.Drawing.Color.Transparent;
            this.jgdm.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.jgdm.Location = new System.Drawing.Point(147, 270);
            this.jgdm.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.jgdm.Name = "jgdm";
            this.jgdm.Size = new System.Drawing.Size(152, 19);
            this.jgdm.TabIndex = 0;
            // 
            // USCIForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(612, 730);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximumSize = new System.Drawing.Size(612, 730);
            this.MinimumSize = new System.Drawing.Size(612, 730);
            this.Name = "USCIForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.USCIForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.USCIForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.PrintBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EscBtn)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
namespace NORVOBEXElectronicCopy.Properties
{
    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;
        internal Resources()
        {
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager temp = new ResourceManager("NORVOBEXElectronicCopy.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
