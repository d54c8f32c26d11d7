namespace ValviRa.Windows.COM.GDCA
{
    /// <summary>
    /// GDCA Key 的 PIN 输入窗口：确定时登录 Key 校验 PIN，正确才关闭
    /// </summary>
    public class VerifyPin : PinInputForm
    {
        /// <summary>校验通过的 PIN</summary>
        public string passwordString
        {
            get { return textBox_Pin.Text; }
        }

        protected override bool CheckPin(string pin)
        {
            return GDCA_Com.GDCA_verifyPin(pin, true);
        }
    }
}
