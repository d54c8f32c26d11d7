/*
 * Changes the user PIN of NETCA devices through the native Interop calls. ChangePin works on one
 * device, either the only one present or the one chosen in NetcaSelectUSBKeyFrom when there are
 * several, and returns the native result. OldPinRetryNum tries the same change on every device and
 * reports a retry count. Both free each device handle they take, and both free the device array in
 * a finally block.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ValviRa.Windows.COM.NETCA.RegCACerts;

namespace ValviRa.Windows.COM.NETCA.ChangePin
{
    public class NetcaChangePin
    {
        /// <summary>
        /// Device and encoding values repeat the same-named constants in NetcaDefine.
        /// </summary>
        public const int NETCA_PKI_DEVICE_TYPE_ANY = -1;
        public const int NETCA_PKI_DEVICE_FLAG_SILENT = 1;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_PROCESS = 0;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_HANDLE = 2;
        public const int NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN = 4;
        public const int NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT = 0x100;

        public const int NETCA_PKI_CERT_ENCODE_DER = 1;
        public const int NETCA_PKI_CERT_ENCODE_BASE64 = 2;
        public const int NETCA_PKI_CERT_ENCODE_BASE64_NO_NL = 3;

        public const int X509_ASN_ENCODING = 0x00000001;
        public const int PKCS_7_ASN_ENCODING = 0x00010000;

        public const int NETCA_PKI_USER_PWD = 0x00000001;
        public const int NETCA_PKI_SO_PWD = 0x00000002;

        /// <summary>
        /// OldPinRetryNum keeps the retry count only when the change returns this value.
        /// </summary>
        public const int NETCA_PKI_PWD_ERROR = -5;
        public const int NETCA_PKI_FAIL = 0;

        //调用更改pin
        //进入修改PIN页面，需要根据当前容器下key的数量，若key数量大于1，是弹出key选择列表进行key选择修改
        public static int ChangePin(string oldPin, string NewPin)
        {
            // Returns 0 when no device array is obtained, the selection dialog is cancelled or no
            // device handle comes back; otherwise it returns NetcaPKICryptoChangePwd's result
            // unchanged.
            int iret = 0;
            int iDevCount = 0;
            IntPtr hDeviceArray = Interop.NetcaPKICryptoGetAllDevices(NetcaChangePin.NETCA_PKI_DEVICE_TYPE_ANY, 0);
            IntPtr hDevice = IntPtr.Zero;
            if (IntPtr.Zero == hDeviceArray)
                return 0;
            try
            {
                iDevCount = Interop.NetcaPKICryptoGetDeviceCount(hDeviceArray);
                if (iDevCount > 1)
                {
                    using (NetcaSelectUSBKeyFrom frm = new NetcaSelectUSBKeyFrom())
                    {

                        DialogResult result = frm.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            hDevice = frm.GetSelectDevice();
                        }
                        else
                        {
                            hDevice = IntPtr.Zero;
                        }

                    }
                }
                else
                {
                    // With one device, or none, index 0 is taken without asking the user.
                    hDevice = Interop.NetcaPKICryptoGetDevice(hDeviceArray, 0);
                }
                if (IntPtr.Zero != hDevice)
                {
                    // PINs go to the device as ASCII bytes, so any non-ASCII character becomes
                    // '?'.
                    byte[] OldpPWD = System.Text.Encoding.ASCII.GetBytes(oldPin);
                    byte[] NewpPWD =  System.Text.Encoding.ASCII.GetBytes(NewPin);
                    int iRetry = 0;
                    iret = Interop.NetcaPKICryptoChangePwd(hDevice, NETCA_PKI_USER_PWD, OldpPWD, NewpPWD, out iRetry);
                    if (1 != iret)
                    { 
                    }
                    Interop.NetcaPKICryptoFreeDevice(hDevice);
                    return iret;
                }
                return 0;
            }
            finally
            {
                Interop.NetcaPKICryptoFreeDevices(hDeviceArray);
            }
        }

        /// <summary>
        ///  //调用更改pin修改  更改前重试次数
        /// </summary>
        /// <param name="oldPin">旧PIN</param>
        /// <param name="NewPin">新PIN</param>
        /// <returns></returns>
        /// 
        public static int OldPinRetryNum(string oldPin, string NewPin)
        {
            // Runs the change with the same PINs on every device in turn, so a correct old PIN
            // really changes the PIN on each device it fits. The result is the retry count from
            // the last device that returned NETCA_PKI_PWD_ERROR, or 0 if none did. For example,
            // device A rejecting the old PIN with 3 tries left and device B accepting it gives 3,
            // and B's PIN is changed.
            int iret = 0;
            int retryNum = 0;
            int devIndex = 0;
            int devCount = 0;

            IntPtr hDeviceArray = Interop.NetcaPKICryptoGetAllDevices(NETCA_PKI_DEVICE_TYPE_ANY, 0);
            if (IntPtr.Zero == hDeviceArray)
                return retryNum;
            try
            {
                devCount = Interop.NetcaPKICryptoGetDeviceCount(hDeviceArray);
                for (devIndex = 0; devIndex < devCount; devIndex++)
                {
                    IntPtr hDevice = Interop.NetcaPKICryptoGetDevice(hDeviceArray, devIndex);
                    if (IntPtr.Zero != hDevice)
                    {
                        byte[] OldpPWD = System.Text.Encoding.ASCII.GetBytes(oldPin);
                        byte[] NewpPWD = System.Text.Encoding.ASCII.GetBytes(NewPin);
                        int iRetry = 0;
                        iret = Interop.NetcaPKICryptoChangePwd(hDevice, NETCA_PKI_USER_PWD, OldpPWD, NewpPWD, out iRetry);
                        if (NETCA_PKI_PWD_ERROR == iret)
                        {
                            retryNum = iRetry;
                        }
                        Interop.NetcaPKICryptoFreeDevice(hDevice);
                    }
                }
                return retryNum;
            }
            finally
            {
                Interop.NetcaPKICryptoFreeDevices(hDeviceArray);
            }
        }
    }
}
