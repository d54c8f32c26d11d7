/*
 * Reads a NETCA device's serial number and checks a user PIN through the native NETCA interop
 * calls. The public PIN overload finds a device by serial number or through the default device
 * selection. It owns and frees that handle, and delegates to the handle-based overload, which does
 * the check and can explain failures in message boxes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ValviRa.Windows.COM.NETCA.ChangePin;
using ValviRa.Windows.COM.NETCA.RegCACerts;

namespace ValviRa.Windows.COM.NETCA
{
    /// <summary>
    /// NETCA Key 的序列号和 PIN 校验
    /// </summary>
    public static class NetaUSBKeyManager
    {
        /// <summary>
        /// 设备序列号，取不到时为空串
        /// </summary>
        public static String getDeviceSN(IntPtr hDevice)
        {
            IntPtr lpcSerial = IntPtr.Zero;

            int nRet = Interop.NetcaPKICryptoGetSerialNumber(hDevice, out lpcSerial);
            // The native call returns 1 on success; any other value gives an empty string.
            if (nRet != 1)
            {
                return "";
            }

            byte[] SnBuffer = InteropHelper.GetByteArray(lpcSerial, InteropHelper.GetStringLength(lpcSerial));
            return System.Text.Encoding.ASCII.GetString(SnBuffer);

        }

        /// <summary>
        /// 校验指定序列号（为空时取第一把）的 NETCA Key 的 PIN；showError 时提示错误
        /// </summary>
        public static bool verifyPin(string pin, bool showError, string deviceSN)
        {
            IntPtr hDevice = string.IsNullOrEmpty(deviceSN)
                ? GetNetcaCerts.NetcaCrypto_GetDevice(GetNetcaCerts.UIFLAG_DEFAULTUI, IntPtr.Zero)
                : GetNetcaCerts.NetcaCrypto_GetDeviceBySN(deviceSN);
            if (hDevice == IntPtr.Zero)
            {
                if (showError)
                {
                    MessageBox.Show("未找到证书介质，请插入Key！", "提示");
                }
                return false;
            }
            // The finally frees the handle opened here even when the check throws; the
            // handle-based overload does not free handles it is given.
            try
            {
                return verifyPin(hDevice, pin, showError);
            }
            finally
            {
                Interop.NetcaPKICryptoFreeDevice(hDevice);
            }
        }

        /// <summary>
        /// 在设备上校验 PIN；showError 时提示错误和剩余重试次数
        /// </summary>
        internal static bool verifyPin(IntPtr hDevice, string pin, bool showError)
        {
            int retry;
            // A null pin is sent as empty bytes; characters outside ASCII become '?' under
            // Encoding.ASCII.
            int ret = Interop.NetcaPKICryptoVerifyPwd(hDevice, NetcaChangePin.NETCA_PKI_USER_PWD, Encoding.ASCII.GetBytes(pin ?? ""), out retry);
            if (ret == 1)
            {
                return true;
            }
            if (showError)
            {
                // Only the password-error code carries a meaningful retry count: 0 means the key
                // is locked, and otherwise, for example, retry 3 reports three remaining tries.
                if (ret != NetcaChangePin.NETCA_PKI_PWD_ERROR)
                {
                    MessageBox.Show("验证密码失败！", "提示");
                }
                else if (retry == 0)
                {
                    MessageBox.Show("密码错误！已经锁死不能再重试了！！", "提示");
                }
                else
                {
                    MessageBox.Show("密码错误！还剩" + retry + "次重试机会！！！", "提示");
                }
            }
            return false;
        }
    }
}
