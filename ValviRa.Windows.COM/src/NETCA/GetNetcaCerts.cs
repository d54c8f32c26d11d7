/*
 * Finds NETCA PKI devices through the native Interop calls, picks one by serial number, by a
 * selection dialog or by taking the first, and reads its certificates or the name on its first
 * signing certificate. A second group of methods reads card data through the NETCA_CODECARDCOMLib
 * key object. Device set, device, key pair, certificate and buffer handles come from the native
 * library, and the code frees each with its matching Free call once it has been read. Certificate
 * reads flow from NetcaCrypto_GetDevice or NetcaCrypto_GetDeviceBySN to getDeviceCerts, then to
 * getCertEncode for each key pair, which appends every encoding to the static GCacheCerts list
 * that getDeviceCerts resets first. Native calls report success by returning 1, and most public
 * methods turn failure into null, an empty string, zero or a string code such as "-1".
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ValviRa.Windows.COM.NETCA.RegCACerts;
using NETCA_CODECARDCOMLib ;
namespace ValviRa.Windows.COM.NETCA
{
    public class GetNetcaCerts
    {
        /// <summary>
        /// Passed to NetcaPKICryptoGetAllDevices so the enumeration is not limited to one device
        /// type.
        /// </summary>
        public const int NETCA_PKI_DEVICE_TYPE_ANY = -1;

        public const int NETCA_PKI_DEVICE_FLAG_SILENT = 1;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_PROCESS = 0;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_HANDLE = 2;
        public const int NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN = 4 ;

        public const int NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT = 0x0100;

        /// <summary>
        /// Values for certEncodeFlag: the public readers pass BASE64 for plain reads and
        /// BASE64_NO_NL for the update readers and the extension check, and getCertEncode decodes
        /// whatever bytes come back as text.
        /// </summary>
        public const int NETCA_PKI_CERT_ENCODE_DER              = 0x01;
        public const int NETCA_PKI_CERT_ENCODE_BASE64           = 0x02;
        public const int NETCA_PKI_CERT_ENCODE_BASE64_NO_NL   = 0x03;

        //KeyUsage定义
        public const int KEY_USAGE_DIGITAL_SIGNATURE = 0x0001 ;
        public const int KEY_USAGE_NON_REPUDIATION = 0x0002 ;
        public const int KEY_USAGE_KEY_ENCIPHERMENT = 0x0004 ;
        public const int KEY_USAGE_DATA_ENCIPHEREMENT = 0x0008 ;
        public const int KEY_USAGE_KEY_AGREEMENT = 0x0010 ;
        public const int KEY_USAGE_KEY_CERT_SIGN = 0x0020 ;
        public const int KEY_USAGE_KEY_CRL_SIGN = 0x0040 ;
        public const int KEY_USAGE_ENCIPHER_ONLY = 0x0080 ;
        public const int KEY_USAGE_DECIPHER_ONLY = 0x0100 ;

        /// <summary>
        /// Attribute id handed to NetcaPKICertGetCertIntegerAttribute to read the key usage bits
        /// that are tested against the KEY_USAGE masks above.
        /// </summary>
        public const int NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE = 6;


        /// <summary>
        /// Returns true when the certificate's key usage has the digital-signature or
        /// non-repudiation bit set. For example, 0x0003 or 0x0002 passes, while 0x0004 (key
        /// encipherment only) fails. A failed attribute read, meaning any return other than 1,
        /// counts as not usable.
        /// </summary>
        private static bool isCanUseForSignature(IntPtr hCert)
        {
            int nKeyUsage =0 ;
            int nRet =0 ;
            nRet = Interop.NetcaPKICertGetCertIntegerAttribute(hCert, NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE, out nKeyUsage);
            if (nRet != 1)
            {
                return false;
            }
            if( ( (nKeyUsage & KEY_USAGE_DIGITAL_SIGNATURE) == KEY_USAGE_DIGITAL_SIGNATURE )
                || ( (nKeyUsage & KEY_USAGE_NON_REPUDIATION) == KEY_USAGE_NON_REPUDIATION )){
                return true;
            }
            return false;
        }
        /// <summary>
        /// Collects every certificate of every key pair on the device, encoded with certEncodeFlag,
        /// by resetting GCacheCerts and letting getCertEncode append to it. Each key pair is freed
        /// after its certificates are read. Returns null rather than an empty array when nothing
        /// was collected; the device handle stays owned by the caller.
        /// </summary>
        private static string[] getDeviceCerts(IntPtr hDevice, int certEncodeFlag)
        {   GCacheCerts = new System.Collections.Generic.List<string>();
            int nCount = Interop.NetcaPKICryptoGetKeypairCount(hDevice);

            for (int i = 0; i < nCount; i++)
            {
                IntPtr hKeyPair = Interop.NetcaPKICryptoGetKeypair(hDevice, i);
                getCertEncode(hKeyPair, certEncodeFlag);
                Interop.NetcaPKICryptoFreeKeypair(hKeyPair);
            }

            if (GCacheCerts.Count <= 0)
            {
                return null;
            }

            // Copies the list into a new array, so the result does not change when a later call
            // resets GCacheCerts.
            string[] ResultCerts = new string[GCacheCerts.Count];
            int n = 0;
            foreach (string strCert in GCacheCerts)
            {
                ResultCerts[n] = strCert;
                n++;
            }

            return ResultCerts;
        }


        /// <summary>
        /// 取得一个keypair中的所有证书进行编码
        /// </summary>
        /// <param name="hKeyPair"></param>
        /// <returns>返回编码后的证书，如果keypair中没有证书，则返回空</returns>
        private static string getCertEncode(IntPtr hKeyPair,int certEncodeFlag)
        {
            // The return value is only the last certificate encoded, or null. Callers that need
            // all of them read GCacheCerts, which receives every successful encoding.
            string strResult = null;

            //获取keypair中证书的个数
            int nCertCount = Interop.NetcaPKICryptoGetCertificateCount(hKeyPair);
            
           // A zero or negative count skips the loop and leaves GCacheCerts unchanged.
           for (int j = 0; j < nCertCount; j++)
            {  
                IntPtr hCert = System.IntPtr.Zero;
                //获取指定索引位置的证书
                int nRet = Interop.NetcaPKICryptoGetCertificate(hKeyPair, j, out hCert);
                
                // Only a certificate returned with 1 is encoded and freed; the others are skipped.
                if (nRet == 1)
                {
                    //按指定格式对证书进行编码
                    IntPtr pCert;
                    int nLen;
                    if (1 == Interop.NetcaPKICertGetCertEncode(hCert, certEncodeFlag, out pCert, out nLen))
                    {
                        // The encoded bytes are copied into managed memory and decoded with
                        // Encoding.Default before the native buffer is released.
                        byte[] certBytes = InteropHelper.GetByteArray(pCert, nLen);
                        strResult = Encoding.Default.GetString(certBytes);
                        GCacheCerts.Add(strResult);

                        Interop.NetcaPKICryptoFreeMemory(pCert);
                    }
                   
                    Interop.NetcaPKICertFreeCert(hCert);
                }
            }//endof for(int j=0; j<nCertCount; j++)  

            return strResult;
        }

        /// <summary>
        /// Walks the key pair's certificates in order and returns the first name found on one whose
        /// key usage allows signing. It tries attribute ASCertCNextendedattribute (20) first and
        /// falls back to DISPLAY_NAME (18). Returns an empty string when no certificate qualifies
        /// or neither attribute can be read.
        /// </summary>
        private static string getFirstSignCertName(IntPtr hKeyPair)
        {
            int ASCertCNextendedattribute = 20;
            int DISPLAY_NAME =  18;


            string strResult = "";

            //获取keypair中证书的个数
            int nCertCount = Interop.NetcaPKICryptoGetCertificateCount(hKeyPair);

            for (int j = 0; j < nCertCount; j++)
            {
                IntPtr hCert = System.IntPtr.Zero;
                //获取指定索引位置的证书
                int nRet = Interop.NetcaPKICryptoGetCertificate(hKeyPair, j, out hCert);

                // Certificates without a signing key usage are released and skipped; the rest are
                // read for a name below.
                if (false == isCanUseForSignature(hCert))
                {
                    Interop.NetcaPKICertFreeCert(hCert);
                    continue;
                }
                if ((nRet == 1) &&
                    (hCert != System.IntPtr.Zero))
                {
                    IntPtr pszValue;

                    nRet = Interop.NetcaPKICertGetCertStringAttribute(hCert, ASCertCNextendedattribute, out pszValue);

                    // If the first attribute read fails, the second attribute is tried on the same
                    // handle, and nRet then holds that result.
                    if (nRet != 1)
                    {
                        nRet = Interop.NetcaPKICertGetCertStringAttribute(hCert, DISPLAY_NAME, out pszValue);
                    }

                    if (nRet == 1)
                    {
                        // The native string is decoded as UTF-8, then its buffer and the
                        // certificate are freed here, because the early return skips the free at
                        // the end of the loop body.
                        strResult = InteropHelper.GetUtf8String(pszValue);
                        Interop.NetcaPKICryptoFreeMemory(pszValue);

                        Interop.NetcaPKICertFreeCert(hCert);
                        return strResult;
                    }

                    Interop.NetcaPKICertFreeCert(hCert);
                }
            }//endof for(int j=0; j<nCertCount; j++)            

            return "";
        }

        /// <summary>
        /// Encodes str as UTF-8 into a buffer one byte longer than the encoded length and sets that
        /// last byte to 0, giving a null-terminated byte string. For "AB" the result is 3 bytes:
        /// 0x41, 0x42, 0x00. A null str makes GetByteCount throw.
        /// </summary>
        public static byte[] ACPEncode(string str)
        {
            byte[] bytes;
            System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
            int len = utf8.GetByteCount(str);
            bytes = new byte[len + 1];
            utf8.GetBytes(str, 0, str.Length, bytes, 0);
            bytes[len] = 0;
            return bytes;
        }

        /// <summary>
        /// Parses the encoded certificate and returns false only if it parses and lacks an
        /// extension for one of the ';'-separated OIDs in oidArray. A certificate that fails to
        /// parse, or an empty list, gives true. For "1.2.3;4.5.6", both extensions must be found
        /// for a parsed certificate to pass.
        /// </summary>
        private static bool CheckCertOIDList(string certEncode, string oidArray)
        {
            byte[] cert = ACPEncode(certEncode);
           
            // The length passed is cert.Length - 1, so the terminating zero added by ACPEncode is
            // not counted as certificate data.
            IntPtr hCert = Interop.NetcaPKICertNewCert(cert, cert.Length - 1);
            if (hCert == IntPtr.Zero)
            {
                return true;
            }

            if (oidArray.Length == 0)
            {
                Interop.NetcaPKICertFreeCert(hCert);
                return true;
            }
            string[] oids = oidArray.Split(';');
            foreach (string oid in oids)
            {
                // Each OID is copied to unmanaged ANSI memory, turned into a byte array of
                // oid.Length bytes for the lookup, and the unmanaged copy is freed right after the
                // call.
                IntPtr pOid = Marshal.StringToHGlobalAnsi(oid);
                IntPtr pValue = IntPtr.Zero;
                int iIsCritical;
                int nValueLen;
                int nRet = Interop.NetcaPKICertFindExtension(hCert, InteropHelper.GetByteArray(pOid, oid.Length), out iIsCritical, out pValue, out nValueLen);
                Marshal.FreeHGlobal(pOid);
                if (nRet != 1)
                {
                    Interop.NetcaPKICertFreeCert(hCert);
                    return false;
                }
                // Only the extension's presence matters, so the returned value buffer is freed at
                // once.
                if (pValue != IntPtr.Zero)
                {
                    Interop.NetcaPKICryptoFreeMemory(pValue);
                }
               
            }
 
            Interop.NetcaPKICertFreeCert(hCert);
            return true;
        }

        /// <summary>
        /// Returns true when oidArray is null or empty, and false when the device with deviceSN is
        /// not found or holds no certificates. Otherwise it returns true as soon as any one
        /// certificate passes CheckCertOIDList. Certificates are read as BASE64 without newlines so
        /// they can be handed as text to NetcaPKICertNewCert.
        /// </summary>
        public static bool HashAllCertExtension(string deviceSN,string oidArray)
        {
            if (string.IsNullOrEmpty(oidArray))
            {
                return true;
            }
            string[] certs = NetcaCrypto_GetCertsBySN(deviceSN, NETCA_PKI_CERT_ENCODE_BASE64_NO_NL);
            if(certs==null){
                return false;
            }
            for (int i = 0; i < certs.Length; i++)
            {
                if (CheckCertOIDList(certs[i], oidArray))
                    return true;
            }
            return false;

        }

        /// <summary>
        /// Tries the device's key pairs in index order and returns the first non-empty name from
        /// getFirstSignCertName, freeing each key pair before moving on. Returns an empty string
        /// when no key pair yields one; the device handle remains the caller's to free.
        /// </summary>
        public static string getFirstSignCertNameByDevice(IntPtr hDevice)
        {
            string strResult = "";
            int nCount = Interop.NetcaPKICryptoGetKeypairCount(hDevice);
            for (int i = 0; i < nCount; i++)
            {
                IntPtr hKeyPair = Interop.NetcaPKICryptoGetKeypair(hDevice, i);
                strResult = getFirstSignCertName(hKeyPair);

                Interop.NetcaPKICryptoFreeKeypair(hKeyPair);

                if (strResult != "")
                {
                    return strResult;
                }
            }
            return strResult;
        }


        /// <summary>
        /// Counts connected devices like checkNetCA, but shows a message box for each outcome: a
        /// failed enumeration, the count, or an exception. Returns 0 on failure. The finally block
        /// frees the device set on every path, including the early returns inside try and catch.
        /// </summary>
        public static int checkNetCATEST()
        {
            int iResult = 0;

            IntPtr hDeviceSet = IntPtr.Zero;

            try
            {
                //枚举设备
                hDeviceSet = Interop.NetcaPKICryptoGetAllDevices(
                    NETCA_PKI_DEVICE_TYPE_ANY,
                    0);
                if(hDeviceSet==System.IntPtr.Zero)
                {
                    System.Windows.Forms.MessageBox.Show("hDeviceSet == IntPtr.Zero");
                    return 0;
                }
                iResult = Interop.NetcaPKICryptoGetDeviceCount(hDeviceSet);
               System.Windows.Forms.MessageBox.Show("nCount =" + iResult);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("catch 0");
                    return 0;
            }
            finally
            {
                if (hDeviceSet != IntPtr.Zero)
                {
                    Interop.NetcaPKICryptoFreeDevices(hDeviceSet);
                }
            }
            return iResult;
        }

        /// <summary>
        /// Enumerates devices and returns their count, handing the open set to the caller through
        /// hOutDeviceSet instead of freeing it. The caller owns that set. Passing it to
        /// NetcaCrypto_GetDevice, directly or through GetCertsWithUIForMulUSBKeyWithDeviceSet,
        /// frees it there. On failure or exception the count is 0 and the out handle is
        /// IntPtr.Zero.
        /// </summary>
        public static int checkNetCAWithDeviceSet(out IntPtr hOutDeviceSet)
        {
            int iResult = 0;

            hOutDeviceSet = System.IntPtr.Zero;

            try
            {
                //枚举设备
                IntPtr hDeviceSet = System.IntPtr.Zero;
                hDeviceSet = Interop.NetcaPKICryptoGetAllDevices(
                    NETCA_PKI_DEVICE_TYPE_ANY,
                    0);
                if (hDeviceSet == System.IntPtr.Zero)
                {
                    
                    hOutDeviceSet = System.IntPtr.Zero;
                    return 0;
                }

                iResult = Interop.NetcaPKICryptoGetDeviceCount(hDeviceSet);
                hOutDeviceSet = hDeviceSet;               
            }
            catch
            {
                hOutDeviceSet =System.IntPtr.Zero;
                return 0;
            }
            return iResult;
        }
        /// <summary>
        /// Returns the number of connected devices and frees the enumerated set before returning. A
        /// result of 0 covers no devices, a failed enumeration and an exception alike.
        /// </summary>
        public static int checkNetCA() 
        {
            int iResult = 0;

            try
            {               
                //枚举设备
                IntPtr hDeviceSet = IntPtr.Zero;
                   hDeviceSet = Interop.NetcaPKICryptoGetAllDevices(
                    NETCA_PKI_DEVICE_TYPE_ANY,
                    0);
                if(hDeviceSet==System.IntPtr.Zero)
                {
                    return 0;
                }
                iResult = Interop.NetcaPKICryptoGetDeviceCount(hDeviceSet);
                Interop.NetcaPKICryptoFreeDevices(hDeviceSet);
            }
            catch
            {
                return 0;
            }          
            return iResult;
        }

        /// <summary>
        /// Returns the handle of the device whose serial number equals DeviceSN. It returns
        /// IntPtr.Zero for a null or empty serial, no devices, no match or an exception.
        /// Non-matching devices are freed during the search. The caller must free the returned
        /// device with NetcaPKICryptoFreeDevice, and the device set itself is freed in finally on
        /// every path.
        /// </summary>
        public static IntPtr NetcaCrypto_GetDeviceBySN(string DeviceSN)
        {
            if (DeviceSN == null || DeviceSN == "")
            {
                return IntPtr.Zero;
            }

            int nCount = 0;
            IntPtr hDeviceSet = System.IntPtr.Zero;

            try
            {
                //枚举设备
                hDeviceSet = Interop.NetcaPKICryptoGetAllDevices(
                NETCA_PKI_DEVICE_TYPE_ANY,
                0);

                nCount = Interop.NetcaPKICryptoGetDeviceCount(hDeviceSet);
                if (nCount <= 0)
                    return IntPtr.Zero;

                int i = 0;

                for (i = 0; i < nCount; i++)
                { 
                    IntPtr hDevice = Interop.NetcaPKICryptoGetDevice(hDeviceSet, i);
                    if (hDevice == System.IntPtr.Zero)
                    {
                        continue;
                    }

                    string strSN = NetaUSBKeyManager.getDeviceSN(hDevice);
                    // String.Compare with no options is case-sensitive, so serials differing only
                    // in letter case do not match; the first matching device wins.
                    if (String.Compare(strSN, DeviceSN) == 0)
                    {
                        return hDevice;
                    }
                    Interop.NetcaPKICryptoFreeDevice(hDevice);
                }//endof for
                return IntPtr.Zero;
            }
            catch
            {
                return IntPtr.Zero;
            }
            finally
            {
                if (System.IntPtr.Zero != hDeviceSet)
                {
                    Interop.NetcaPKICryptoFreeDevices(hDeviceSet);
                }
            }            
        }


        /// <summary>
        /// Looks up the device by serial number and returns the name from its first signing
        /// certificate, or an empty string if the device is absent or has none. The device is freed
        /// before returning.
        /// </summary>
        public static string NetcaCrypto_GetFirstSignCertWithSN(string DeviceSN)
        {
            IntPtr hSelectDevice = NetcaCrypto_GetDeviceBySN(DeviceSN);

            if (System.IntPtr.Zero == hSelectDevice)
            {               
                return "";
            }

            string strResult = getFirstSignCertNameByDevice(hSelectDevice);
            Interop.NetcaPKICryptoFreeDevice(hSelectDevice);
            return strResult;
        }

        /// <summary>
        /// Works like NetcaCrypto_GetFirstSignCertWithSN, but picks the device with UIFLAG_SHOWUI.
        /// A dialog appears when more than one device is present, and cancelling it gives an empty
        /// string.
        /// </summary>
        public static string NetcaCrypto_GetFirstSignCertName() 
        {
            IntPtr hSelectDevice = NetcaCrypto_GetDevice(UIFLAG_SHOWUI, IntPtr.Zero);

            if (System.IntPtr.Zero == hSelectDevice)
            {
                return "";
            }

            string strResult = getFirstSignCertNameByDevice(hSelectDevice);
            Interop.NetcaPKICryptoFreeDevice(hSelectDevice);
            return strResult;
        }

        /// <summary>
        /// Chooses one device from inhDeviceSet, or from a fresh enumeration when inhDeviceSet is
        /// IntPtr.Zero. With UIFLAG_SHOWUI, a single device is taken directly, while several open
        /// NetcaSelectUSBKeyFrom, whose selection is returned on OK and IntPtr.Zero otherwise. Any
        /// other flag takes device 0. The set is freed in finally even when the caller supplied it,
        /// so a passed-in set must not be used or freed afterwards.
        /// </summary>
        public static IntPtr NetcaCrypto_GetDevice(int UIFlag, IntPtr inhDeviceSet)
        {
            int nCount = 0;
            IntPtr hDeviceSet = System.IntPtr.Zero;

            try
            {
                if (inhDeviceSet == System.IntPtr.Zero)
                {
                    //枚举设备
                    hDeviceSet = Interop.NetcaPKICryptoGetAllDevices(
                    NETCA_PKI_DEVICE_TYPE_ANY,
                    0);
                }
                else
                {
                    hDeviceSet = inhDeviceSet;
                }

                nCount = Interop.NetcaPKICryptoGetDeviceCount(hDeviceSet);
                if (nCount <= 0)
                    return IntPtr.Zero;

                if (UIFLAG_SHOWUI == UIFlag)
                {//UIFLAG_SHOWUI
                    if (nCount == 1)
                    {
                        //只有一个设备
                        return Interop.NetcaPKICryptoGetDevice(hDeviceSet, 0);
                    }
                    else if (nCount > 1)
                    {
                        // The using block disposes the form on every path, including the returns
                        // from inside it.
                        using (NetcaSelectUSBKeyFrom frmSelect = new NetcaSelectUSBKeyFrom())
                        {
                            DialogResult dlgResult = frmSelect.ShowDialog();
                            if (dlgResult == DialogResult.OK)
                            {
                                return frmSelect.GetSelectDevice();
                            }
                            return IntPtr.Zero;
                        }

                    }
                }
                else
                {//UIFLAG_DEFAULTUI
                    return Interop.NetcaPKICryptoGetDevice(hDeviceSet, 0);
                }//endof if (UIFLAG_SHOWUI == UIFlag)
                
                return IntPtr.Zero;
            }
            catch
            {
                return IntPtr.Zero;
            }
            finally
            {
                if (System.IntPtr.Zero != hDeviceSet)
                {
                    Interop.NetcaPKICryptoFreeDevices(hDeviceSet);
                }
            }
        }

        /// <summary>
        /// Returns the encoded certificates of the device with serial DeviceSN. It returns null
        /// when the device is not found, holds no certificates, or any step throws. The device is
        /// freed on the normal path.
        /// </summary>
        public static string[] NetcaCrypto_GetCertsBySN(string DeviceSN, int certEncodeFlag)
        {
            string[] ResultCerts = null;
            try
            {
                IntPtr hSelectDevice = NetcaCrypto_GetDeviceBySN(DeviceSN);
                if (System.IntPtr.Zero == hSelectDevice)
                {
                    return null;
                }
                ResultCerts = getDeviceCerts(hSelectDevice, certEncodeFlag);

                Interop.NetcaPKICryptoFreeDevice(hSelectDevice);
                return ResultCerts;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Selects a device through NetcaCrypto_GetDevice with UIFlag and inhDeviceSet, then
        /// returns its certificates encoded with certEncodeFlag. Null means no device, no
        /// certificates, a cancelled dialog or an exception.
        /// </summary>
        public static string[] NetcaCrypto_GetCertsWithUIForMulUSBKey(int count, 
            int certEncodeFlag,
            int UIFlag,
            IntPtr inhDeviceSet)
        {
            string[] ResultCerts = null;
            try
            {
                IntPtr hSelectDevice = NetcaCrypto_GetDevice(UIFlag, inhDeviceSet);
                if (System.IntPtr.Zero == hSelectDevice)
                {
                    return null;
                }
                   ResultCerts = getDeviceCerts(hSelectDevice, certEncodeFlag);
                
                Interop.NetcaPKICryptoFreeDevice(hSelectDevice);
                return ResultCerts;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Uses a device set the caller enumerated earlier, such as one from
        /// checkNetCAWithDeviceSet; this call frees that set inside NetcaCrypto_GetDevice.
        /// </summary>
        public static string[] GetCertsWithUIForMulUSBKeyWithDeviceSet(int count,IntPtr inhDeviceSet)
        {
            return NetcaCrypto_GetCertsWithUIForMulUSBKey(count,
                NETCA_PKI_CERT_ENCODE_BASE64,
                UIFLAG_SHOWUI, inhDeviceSet);
        }

        public static string[] GetCertsWithUIForMulUSBKey(int count)
        {
            return NetcaCrypto_GetCertsWithUIForMulUSBKey(count,
                NETCA_PKI_CERT_ENCODE_BASE64,
                UIFLAG_SHOWUI, IntPtr.Zero);
        }

        /// <summary>
        /// Takes the first device with no dialog, because UIFLAG_DEFAULTUI is not UIFLAG_SHOWUI.
        /// </summary>
        public static string[] GetCerts(int count)
        {
            return NetcaCrypto_GetCertsWithUIForMulUSBKey(count,
                 NETCA_PKI_CERT_ENCODE_BASE64,
                 UIFLAG_DEFAULTUI, IntPtr.Zero);
        }
        /// <summary>
        /// Both update readers use BASE64 without newlines, the same form HashAllCertExtension
        /// checks.
        /// </summary>
        public static string[] GetCertsForUpdateWithSN(string DeviceSN)
        {
            return NetcaCrypto_GetCertsBySN(DeviceSN,
                NETCA_PKI_CERT_ENCODE_BASE64_NO_NL);
        }
        public static string[] GetCertsForUpdate(int count)
        {
            return NetcaCrypto_GetCertsWithUIForMulUSBKey(count,
                NETCA_PKI_CERT_ENCODE_BASE64_NO_NL,
                UIFLAG_SHOWUI, IntPtr.Zero);
        }

        /// <summary>
        /// This static buffer is shared by getDeviceCerts and getCertEncode and is rebuilt on every
        /// getDeviceCerts call.
        /// </summary>
        private static System.Collections.Generic.List<string> GCacheCerts = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Compared by value in NetcaCrypto_GetDevice, where only UIFLAG_SHOWUI changes behaviour.
        /// Any other value, including UIFLAG_DEFAULTUI, takes the first device without a dialog.
        /// </summary>
        public static int UIFLAG_SHOWUI = 1;
        public static int UIFLAG_DEFAULTUI = 2;

        /// <summary>
        /// 读取指定证书文件的内容
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>证书文件的内容</returns>
        static private string GetCertEncode(string fileName)
        {
            // Reads the whole file into a buffer sized from its length and decodes it with the
            // default encoding. File errors, such as a missing file, propagate to the caller as
            // exceptions.
            System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            byte[] rBytes = new byte[fs.Length];

            fs.Read(rBytes, 0, rBytes.Length);
            fs.Close();

            return System.Text.Encoding.Default.GetString(rBytes);
        }


        //读取客户证书
        public static string getCodeCard(string deviceSN = "")
        {
            // The key is connected without logging in, so the PIN string stays empty.
            string strPin = "",strResult;
            
            bool bRet;
            NETCA_CODECARDCOMLib.IKey hCodeCard;
            hCodeCard = new NETCA_CODECARDCOMLib.Key();
            try
            {
                // A non-empty deviceSN narrows the connection to that key by setting the filter
                // option and the key serial before connecting; otherwise no options are set.
                if (deviceSN != null && deviceSN != "")
                {
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_FITER, "0");
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_KEYSN, deviceSN);
                }
                // A failed connect or any exception here returns "-1" without calling
                // NETCA_DisConnectKey, because the try block that disconnects starts only after a
                // successful connect.
                bRet = hCodeCard.NETCA_ConnectKey(NETCA_CODECARDCOMLib.LOGINTYPE.NETCA_LOGINTYPE_NOLOGIN, strPin);
                if (!bRet)
                {
                    return "-1";
                }
            }catch(Exception){
                return "-1";
                }

            try
            {
                // The automatic-version read is tried first. Only an empty result falls back to
                // the NETCA_CODECARDTYPE_NEW read, and an empty result from both gives "-1".
                strResult = hCodeCard.NETCA_ReadCodeCardString2(NETCA_CODECARDCOMLib.CODECARDFILEVERSION.NETCA_CODECARDFILEVERSION_ATUOMATIC);
                if (strResult == "")
                {
                    strResult = hCodeCard.NETCA_ReadCodeCardString(
                        NETCA_CODECARDCOMLib.CODECARDTYPE.NETCA_CODECARDTYPE_NEW);
                    if (strResult == "")
                    {
                        return "-1";
                    }
                }
                if (strResult != "")
                {
                    // A non-empty result is converted by StringToXmlClass.ConvertStringToXml
                    // before it is returned. Any exception in the reads or the conversion gives
                    // "-1", and the key is disconnected in finally either way.
                    strResult = StringToXmlClass.ConvertStringToXml(strResult);
                }
                return strResult;

            }
            catch (Exception)
            {
                return "-1";

            }
            finally
            {
               
                hCodeCard.NETCA_DisConnectKey();
            }
        }


        //读取客户证书
        public static string getCodeCardSignData(string deviceSN = "")
        {
            // Connects the same way as getCodeCard and reads the code card P7b data with the
            // automatic file version. A connect failure gives "-1", and a COMException during the
            // read gives an empty string. Other exceptions propagate after the finally block
            // disconnects the key.
            NETCA_CODECARDCOMLib.IKey hCodeCard;
            hCodeCard = new NETCA_CODECARDCOMLib.Key();

            string strPin = "";
            bool bRet;
            try
            {
                if (deviceSN != null && deviceSN != "")
                {
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_FITER, "0");
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_KEYSN, deviceSN);
                }
                bRet = hCodeCard.NETCA_ConnectKey(NETCA_CODECARDCOMLib.LOGINTYPE.NETCA_LOGINTYPE_NOLOGIN, strPin);
                if (!bRet)
                {
                    return "-1";
                }
            }catch(Exception){
                return "-1";
                }

            string strResult;
            try
            {
                strResult = hCodeCard.NETCA_ReadCodeCardP7b(NETCA_CODECARDCOMLib.CODECARDFILEVERSION.NETCA_CODECARDFILEVERSION_ATUOMATIC);
                return strResult;
            }
            catch (COMException) { return ""; }
            finally
            {
                hCodeCard.NETCA_DisConnectKey();
            }
        }

        //读取企业证书
        public static string getBusinessLic(string deviceSN = "")
        {
            // Connects like getCodeCard and reads the business licence data with
            // NETCA_BUSINESSLICENSEFILEVERSION_V1, returning it without XML conversion. Connect
            // failures give "-1". During the read, a COMException with error code 0x8004663B gives
            // an empty string, and any other COMException gives "-1".
            string strPin = "";

            bool bRet;
            NETCA_CODECARDCOMLib.IKey hCodeCard;
            hCodeCard = new NETCA_CODECARDCOMLib.Key();
            try
            {
                if (deviceSN != null && deviceSN != "")
                {
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_FITER, "0");
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_KEYSN, deviceSN);
                }
                bRet = hCodeCard.NETCA_ConnectKey(NETCA_CODECARDCOMLib.LOGINTYPE.NETCA_LOGINTYPE_NOLOGIN, strPin);
                if (!bRet)
                {
                    return "-1";
                }
            }catch(Exception){
                return "-1";
                }

            string strResult;
            try
            {
                strResult = hCodeCard.NETCA_ReadCodeCardString2(NETCA_CODECARDCOMLib.CODECARDFILEVERSION.NETCA_BUSINESSLICENSEFILEVERSION_V1);
                return strResult;
            }
            catch (COMException err)
            {
                // ErrorCode is a signed int, so the unsigned literal is cast with unchecked to
                // compare the same 32 bits.
                if (err.ErrorCode == unchecked((int)0x8004663B))
                {
                    //未找到锁
                    return "";
                }
                return "-1";
            }
            finally
            {
                hCodeCard.NETCA_DisConnectKey();
            }
        }

        //读取企业证书
        public static string getBusinessLicSignData(string deviceSN = "")
        {
            // Reads the business licence P7b data the same way. Unlike getBusinessLic, a
            // COMException other than 0x8004663B during the read gives "-2", so callers can tell a
            // read failure from a connect failure ("-1").
            string strPin = "";
            bool bRet;
            NETCA_CODECARDCOMLib.IKey hCodeCard;
            hCodeCard = new NETCA_CODECARDCOMLib.Key();
            try
            {
                if (deviceSN != null && deviceSN != "")
                {
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_FITER, "0");
                    hCodeCard.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_KEYSN, deviceSN);
                }
                bRet = hCodeCard.NETCA_ConnectKey(NETCA_CODECARDCOMLib.LOGINTYPE.NETCA_LOGINTYPE_NOLOGIN, strPin);
                if (!bRet)
                {
                    return "-1";
                }
            }catch(Exception){
                    return "-1";
                }

            string strResult;
            try
            {
                strResult = hCodeCard.NETCA_ReadCodeCardP7b(NETCA_CODECARDCOMLib.CODECARDFILEVERSION.NETCA_BUSINESSLICENSEFILEVERSION_V1);
                return strResult;
            }
            catch (COMException err)
            {
                if (err.ErrorCode == unchecked((int)0x8004663B))
                {
                    //未找到锁
                    return "";
                }
                return "-2";
            }
            finally
            {
                // The key is disconnected on every path after a successful connect, including the
                // returns from the COMException handler.
                hCodeCard.NETCA_DisConnectKey();
            }
        }
    }
}
