using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValviRa.Windows.COM.GDCA
{
    /// <summary>
    /// GDCA Key 的 PIN 输入窗口：确定时登录 Key 校验 PIN，正确才关闭
    /// </summary>
    public class VerifyPin : Form
    {
        private readonly TextBox textBox_Pin = new TextBox();

        public VerifyPin()
        {
            this.Text = "验证PIN码";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(300, 110);

            Label label_Pin = new Label { Text = "请输入PIN码：", Location = new Point(20, 24), AutoSize = true };
            textBox_Pin.Location = new Point(110, 20);
            textBox_Pin.Width = 170;
            textBox_Pin.PasswordChar = '*';
            Button button_OK = new Button { Text = "确定", Location = new Point(110, 65) };
            Button button_Cancel = new Button { Text = "取消", Location = new Point(200, 65), DialogResult = DialogResult.Cancel };
            button_OK.Click += new EventHandler(button_OK_Click);
            this.Controls.AddRange(new Control[] { label_Pin, textBox_Pin, button_OK, button_Cancel });
            this.AcceptButton = button_OK;
            this.CancelButton = button_Cancel;
        }

        /// <summary>校验通过的 PIN</summary>
        public string passwordString
        {
            get { return textBox_Pin.Text; }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            if (textBox_Pin.Text == "")
            {
                MessageBox.Show("请输入PIN码！", "提示");
                return;
            }
            if (GDCA_Com.GDCA_verifyPin(textBox_Pin.Text, true))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                textBox_Pin.Text = "";
            }
        }
    }
}
