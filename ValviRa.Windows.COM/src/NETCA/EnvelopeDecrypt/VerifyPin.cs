using System;

namespace ValviRa.Windows.COM.NETCA.EnvelopeDecrypt
{
    /// <summary>
    /// NETCA Key 的 PIN 输入窗口：确定时在设备上校验 PIN，正确才关闭
    /// </summary>
    public class VerifyPin : PinInputForm
    {
        private IntPtr hDevice = IntPtr.Zero;

        /// <summary>设置要校验 PIN 的设备</summary>
        public void SetDeviceHandle(IntPtr handle)
        {
            hDevice = handle;
        }

        /// <summary>用户输入的 PIN</summary>
        public string GetUserPin()
        {
            return textBox_Pin.Text;
        }

        protected override bool CheckPin(string pin)
        {
            return NetaUSBKeyManager.verifyPin(hDevice, pin, true);
        }
    }
}
