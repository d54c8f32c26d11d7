/*
 * Base PIN dialog whose OK button validates the entered PIN through a subclass's CheckPin. It
 * closes with DialogResult.OK only when the check passes and otherwise stays open for another try.
 * Cancel and Escape close it with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValviRa.Windows.COM
{
    /// <summary>
    /// PIN 输入窗口：确定时由各厂商的 CheckPin 校验 PIN，正确才关闭
    /// </summary>
    public abstract class PinInputForm : Form
    {
        /// <summary>
        /// Protected so that subclasses can read the accepted PIN after the dialog closes.
        /// </summary>
        protected readonly TextBox textBox_Pin = new TextBox();

        protected PinInputForm()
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
            // Only Cancel has a preset DialogResult; the dialog stays open after OK until the
            // check succeeds.
            Button button_Cancel = new Button { Text = "取消", Location = new Point(200, 65), DialogResult = DialogResult.Cancel };
            button_OK.Click += new EventHandler(button_OK_Click);
            this.Controls.AddRange(new Control[] { label_Pin, textBox_Pin, button_OK, button_Cancel });
            this.AcceptButton = button_OK;
            this.CancelButton = button_Cancel;
        }

        /// <summary>在 Key 上校验 PIN</summary>
        protected abstract bool CheckPin(string pin);

        private void button_OK_Click(object sender, EventArgs e)
        {
            // An empty PIN is rejected before CheckPin, so no vendor check runs on it.
            if (textBox_Pin.Text == "")
            {
                MessageBox.Show("请输入PIN码！", "提示");
                return;
            }
            if (CheckPin(textBox_Pin.Text))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // Clearing the field after a failed check makes the user retype the whole PIN.
                textBox_Pin.Text = "";
            }
        }
    }
}
