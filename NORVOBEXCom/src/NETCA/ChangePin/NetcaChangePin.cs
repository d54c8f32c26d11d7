/*
 * Changes the user PIN on every cryptographic device that the NETCA PKI interop lists. ChangePin
 * gets a device array, frees each device handle after trying the change, and frees the array in
 * finally. It returns the result of the last change attempt, or 0 when no array or no device is
 * available. The constants are bit flags and selector values passed to those interop calls.
 */
using System;
using System.Text;
using Interop = ValviRa.Windows.COM.NETCA.RegCACerts.Interop;

namespace NORVOBEXCom.NETCA.ChangePin
{
    class NetcaChangePin
    {
        // Pub local factory type
        public const int NETCA_PKI_DEVICE_TYPE_ANY = -1;
        // pub_device_info->flags
        public const int NETCA_PKI_DEVICE_FLAG_SILENT = (0x00000001); // 尽量不显示任何对话框.
        // for pub_device_sc_info->cache_so_pin
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_PROCESS = (0x00000000);
        /// <summary>
        /// The flag values are distinct bits meant to be ORed; ChangePin passes 0x100 | 0x4 =
        /// 0x104.
        /// </summary>
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_HANDLE = (0x00000002);
        public const int NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN = (0x00000004);
        // inst_flags
        public const int NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT = (0x00000100);
        // 内存中的encoding_type(因为windows中已经有X509_ASN_ENCODING，这里用NETCA为前缀)
        public const int NETCA_PKI_CERT_ENCODE_DER = 1;            // DER编码
        public const int NETCA_PKI_CERT_ENCODE_BASE64 = 2;            // BASE64编码
        public const int NETCA_PKI_CERT_ENCODE_BASE64_NO_NL = 3;            // 无换行符的BASE64
        // netca_pki
        public const int X509_ASN_ENCODING = 0x00000001;
        public const int PKCS_7_ASN_ENCODING = 0x00010000;
        /// <summary>
        /// Selector for the second argument of NetcaPKICryptoChangePwd, choosing the user or the SO
        /// password.
        /// </summary>
        public const int NETCA_PKI_USER_PWD = 1;
        public const int NETCA_PKI_SO_PWD = 2;
        public const int NETCA_PKI_PWD_ERROR = -5;

        public static int ChangePin(string oldPin, string NewPin)
        {
            int ret = 0;
            int index = 0;
            int iDeviceCount = 0;

            IntPtr hDeviceArray = Interop.NetcaPKICryptoGetAllDevices(NETCA_PKI_DEVICE_TYPE_ANY, NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT | NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN);
            if (hDeviceArray == IntPtr.Zero)
            {
                return ret;
            }

            try
            {
                iDeviceCount = Interop.NetcaPKICryptoGetDeviceCount(hDeviceArray);
                // Every listed device is tried with the same PINs, and a failure does not stop the
                // loop; each result overwrites ret.
                for (index = 0; index < iDeviceCount; ++index)
                {
                    IntPtr hDevice = Interop.NetcaPKICryptoGetDevice(hDeviceArray, index);
                    if (hDevice != IntPtr.Zero)
                    {
                        // Encoding.ASCII turns any non-ASCII character into '?', so such PINs are
                        // sent altered.
                        byte[] OldpPWD = System.Text.Encoding.ASCII.GetBytes(oldPin);
                        byte[] NewpPWD = System.Text.Encoding.ASCII.GetBytes(NewPin);

                        int iRetry =0;
                        // The user PIN is changed rather than the SO PIN.
                        ret = Interop.NetcaPKICryptoChangePwd(hDevice, NETCA_PKI_USER_PWD, OldpPWD, NewpPWD,out iRetry);
                        Interop.NetcaPKICryptoFreeDevice(hDevice);

                    }
                }
                return ret;
            }
            finally
            {
                // The array is freed even when an interop call throws, after the return value has
                // been set.
                Interop.NetcaPKICryptoFreeDevices(hDeviceArray);
            }
        }


    }
}
