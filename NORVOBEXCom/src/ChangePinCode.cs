/*
 * Shows a fixed-size dialog with three masked fields for the old PIN, the new PIN and its
 * confirmation, and on OK sends the change to the vendor library that matches the CA type given at
 * construction. Input is checked before any vendor call. Any exception from the call is logged and
 * treated as failure. The dialog closes only after a successful change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NORVOBEXCom
{
    #region 修改PIN码窗口

    /// <summary>
    /// 输入原 PIN 码和新 PIN 码，调用对应厂商的修改 PIN 码接口
    /// </summary>
    public class ChangePinCode : Form
    {
        /// <summary>
        /// Chooses the vendor branch in button_OK_Click; any value other than the three tested
        /// strings leaves the change reported as failed.
        /// </summary>
        private readonly string caType;
        private TextBox textBox_OldPin;
        private TextBox textBox_NewPin;
        private TextBox textBox_ConfirmPin;
        private Button button_OK;
        private Button button_Cancel;

        /// <summary>
        /// caType：NETCA、GDCA 或 SZCA
        /// </summary>
        public ChangePinCode(string caType)
        {
            this.caType = caType;
            InitializeComponent();
        }

        #region 界面

        /// <summary>
        /// Rows sit 35 pixels apart (tops 20, 55, 90) with the buttons below at 135; Enter triggers
        /// OK and Escape triggers Cancel through AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "修改PIN码";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(320, 180);
            this.Font = new Font("宋体", 10);
            textBox_OldPin = AddPinRow("原PIN码：", 20, "textBox_OldPin");
            textBox_NewPin = AddPinRow("新PIN码：", 55, "textBox_NewPin");
            textBox_ConfirmPin = AddPinRow("确认新PIN码：", 90, "textBox_ConfirmPin");
            button_OK = new Button();
            button_OK.Name = "button_OK";
            button_OK.Text = "确定";
            button_OK.SetBounds(120, 135, 80, 28);
            button_OK.Click += new EventHandler(button_OK_Click);
            button_Cancel = new Button();
            button_Cancel.Name = "button_Cancel";
            button_Cancel.Text = "取消";
            button_Cancel.SetBounds(215, 135, 80, 28);
            button_Cancel.Click += new EventHandler(button_Cancel_Click);
            this.Controls.Add(button_OK);
            this.Controls.Add(button_Cancel);
            this.AcceptButton = button_OK;
            this.CancelButton = button_Cancel;
        }

        /// <summary>
        /// 添加一行标签和密码输入框
        /// </summary>
        private TextBox AddPinRow(string caption, int top, string name)
        {
            Label label = new Label();
            label.Text = caption;
            label.TextAlign = ContentAlignment.MiddleRight;
            label.SetBounds(10, top, 105, 24);
            TextBox textBox = new TextBox();
            textBox.Name = name;
            textBox.PasswordChar = '*';
            textBox.SetBounds(120, top, 175, 24);
            this.Controls.Add(label);
            this.Controls.Add(textBox);
            return textBox;
        }

        #endregion

        #region 修改PIN码

        private void button_OK_Click(object sender, EventArgs e)
        {
            string oldPin = textBox_OldPin.Text;
            string newPin = textBox_NewPin.Text;
            // Both PINs must be non-empty, and the new PIN must match the confirmation, before any
            // vendor call is made.
            if (oldPin == "" || newPin == "")
            {
                MessageBox.Show("PIN码不能为空！");
                return;
            }
            if (newPin != textBox_ConfirmPin.Text)
            {
                MessageBox.Show("两次输入的新PIN码不一致！");
                return;
            }
            bool success = false;
            try
            {
                // Each vendor signals success with a different value, so each result is turned
                // into a bool here; an exception keeps success false.
                if (caType == "NETCA")
                {
                    // NETCA 接口成功返回 1
                    success = NETCA.ChangePin.NetcaChangePin.ChangePin(oldPin, newPin) == 1;
                }
                else if (caType == "GDCA")
                {
                    // GDCA 接口成功返回 0
                    success = new GDCA.GDCA_Com().ModifyPIN(oldPin, newPin) == 0;
                }
                else if (caType == "SZCA")
                {
                    success = ValviRa.Windows.COM.SZCA.SZCA_Com.ChangePin(oldPin, newPin);
                }
            }
            catch (Exception ex)
            {
                ValviRa.Windows.CommonClass.LogHelper.WriteLog(typeof(ChangePinCode), ex);
            }
            if (success)
            {
                MessageBox.Show("PIN码修改成功！");
                this.Close();
            }
            else
            {
                MessageBox.Show("PIN码修改失败，请检查原PIN码！");
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
    }

    #endregion
}
