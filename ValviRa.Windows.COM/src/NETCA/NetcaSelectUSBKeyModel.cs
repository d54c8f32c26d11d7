using System;

namespace ValviRa.Windows.COM.NETCA
{
    /// <summary>
    /// 选择 Key 窗口中的一把 Key：设备句柄和显示的证书名
    /// </summary>
    public class NetcaSelectUSBKeyModel
    {
        public IntPtr USBKeyDevice { get; set; }
        public string ShowCertName { get; set; }
    }
}
