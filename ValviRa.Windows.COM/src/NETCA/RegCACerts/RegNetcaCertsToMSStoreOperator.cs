/*
 * Copies the certificates held on NETCA PKI devices into the current user's "my" store, both in
 * the NETCA PKI store and in the Windows system store, and removes them again.
 * RegNetcaCertsToMSStore walks devices, then key pairs, then certificates. Each certificate goes
 * through RegCert, which builds a Windows certificate context, gives it a friendly name and the
 * key provider info, and adds it to both stores unless it is an expired signing certificate. Each
 * handle read from a key pair is kept in the static CertHandleList, and UnRegNetcaCertsToMSStore
 * later drains that list through UnRegCert, so registration has to happen first. Separate cleanup
 * methods empty the NETCA store and drop NETCA-provider or listed-issuer certificates from the
 * Windows store.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ValviRa.Windows.COM.NETCA.RegCACerts
{
    class RegNetcaCertsToMSStoreOperator
    {
        #region 获取NETCA注册证书的颁发者
        public const String GNetcaIssuerName = "NETCA";
        #endregion 获取NETCA注册证书的颁发者

        #region var definition

        //eTokenPKICrypto　interface 
        public const int NETCA_PKI_DEVICE_TYPE_ANY = -1;
        public const int NETCA_PKI_DEVICE_FLAG_SILENT = 0x00000001;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_PROCESS = 0x00000000;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_HANDLE = 0x00000002;
        public const int NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN = 0x00000004;
        public const int NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT = 0x00000100;
        public const int NETCA_PKI_CERT_ENCODE_DER = 0x00000001;
        public const int NETCA_PKI_CERT_ENCODE_BASE64 = 0x00000002;
        public const int NETCA_PKI_CERT_ENCODE_BASE64_NO_NL = 0x00000003;
        /// <summary>
        /// X509_ASN_ENCODING is used alone when building contexts from DER bytes, and OR-ed with
        /// PKCS_7_ASN_ENCODING for CertCompareCertificate.
        /// </summary>
        public const int X509_ASN_ENCODING = 0x00000001;
        public const int PKCS_7_ASN_ENCODING = 0x00010000;
        public const int NETCA_PKI_CERT_ATTRIBUTE_SUBJECT_DISPLAY_NAME = 16;//(PKCS9_FRIENDLY_NAME+1)，备注名
        public const int NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE = 6;//密钥用法
        public const int CERT_FRIENDLY_NAME_PROP_ID = 11;//友好名称
        /// <summary>
        /// Property id used both to read the provider name during cleanup and to attach the key
        /// pair's provider info during registration.
        /// </summary>
        public const int CERT_KEY_PROV_INFO_PROP_ID = 2;
        public const int NETCA_PKI_CERT_STORE_TYPE_CURRENT_USER = 0;
        /// <summary>
        /// Key usage bits, tested by isCanUseForSignature, isCanUseForEncryption and IsEncCert
        /// against the integer key usage attribute.
        /// </summary>
        public const int KEY_USAGE_DIGITAL_SIGNATURE = 0x00000001;
        public const int KEY_USAGE_NON_REPUDIATION = 0x00000002;
        public const int KEY_USAGE_KEY_ENCIPHERMENT = 0x00000004;
        public const int KEY_USAGE_DATA_ENCIPHEREMENT = 0x00000008;
        public const int KEY_USAGE_KEY_AGREEMENT = 0x00000010;
        public const int KEY_USAGE_KEY_CERT_SIGN = 0x00000020;
        public const int KEY_USAGE_KEY_CRL_SIGN = 0x00000040;
        public const int KEY_USAGE_ENCIPHER_ONLY = 0x00000080;
        public const int KEY_USAGE_DECIPHER_ONLY = 0x00000100;
        public const int CERT_STORE_OPEN_EXISTING_FLAG = 0x00004000;
        public const int NETCA_PKI_CERT_ATTRIBUTE_VALIDITY_END = 31;//结束日期
        /// <summary>
        /// Passed to CertAddCertificateContextToStore so that an existing copy of the same
        /// certificate in the Windows store is overwritten rather than kept.
        /// </summary>
        public const int CERT_STORE_ADD_REPLACE_EXISTING = 3;
        public const int NETCA_PKI_CERT_ATTRIBUTE_ISSUER_CN = 13;//颁发者CN

        /// <summary>
        /// CERT_STORE_PROV_SYSTEM is combined with CERT_STORE_OPEN_EXISTING_FLAG and the
        /// current-user location each time the Windows "my" store is opened, so the store is opened
        /// and not created.
        /// </summary>
        public static int CERT_STORE_PROV_SYSTEM = 10;
        public static int CERT_SYSTEM_STORE_CURRENT_USER = 0x00010000;
        public static int CERT_SYSTEM_STORE_LOCAL_MACHINE = 0x00020000;

        #endregion var definition

        /*获取指定证书的颁发者的NetcaIssuerName*/
        public static string getIssuerNameByCertContext(System.IntPtr curContext)
        {
            // The pointer is a Windows certificate context; its encoded bytes are copied out so
            // NETCA can parse the same certificate.
            PCCERT_CONTEXT pCertContext =
                   (PCCERT_CONTEXT)System.Runtime.InteropServices.Marshal.PtrToStructure(curContext, typeof(PCCERT_CONTEXT));
            Byte[] bCert = InteropHelper.GetByteArray(pCertContext.pbCertEncoded, (int)pCertContext.cbCertEncoded);

            // Any failure returns the empty string, which callers treat as "no issuer name".
            IntPtr certHandle = Interop.NetcaPKICertNewCert(bCert, bCert.Length);
            if (certHandle == IntPtr.Zero)
            {
                return "";
            }
            IntPtr pValue;
            int ret = Interop.NetcaPKICertGetCertStringAttribute(certHandle, NETCA_PKI_CERT_ATTRIBUTE_ISSUER_CN, out pValue);
            // The NETCA certificate handle is freed before the result is checked, so it is
            // released on both the success and the failure path; only the attribute string is
            // freed later.
            Interop.NetcaPKICertFreeCert(certHandle);
            if (ret == 1)
            {
                string issuerName = InteropHelper.GetUtf8String(pValue);
                Interop.NetcaPKICryptoFreeMemory(pValue);
                return issuerName;
            }
            return "";
        }

        /// <summary>
        /// Returns true only when the issuer CN exactly matches one of the eight names below;
        /// String.Compare is case-sensitive, so "netca root classa" does not match. An empty or
        /// unreadable issuer gives false.
        /// </summary>
        private static bool IsInvalidNetcaCert(System.IntPtr curContext)
        {
            string issuerName = getIssuerNameByCertContext(curContext);
            if ("" == issuerName)
            {
                return false;
            }

            List<string> lstInvalidName = new List<string>();
            lstInvalidName.Add("NETCA Code Signing ClassA CA");
            lstInvalidName.Add("NETCA Individual ClassA CA");
            lstInvalidName.Add("NETCA Organization ClassA CA");
            lstInvalidName.Add("NETCA Root ClassA");
            lstInvalidName.Add("NETCA Secure E-mail ClassA CA");
            lstInvalidName.Add("NETCA Server ClassA CA");
            lstInvalidName.Add("NETCA Root ClassC");
            lstInvalidName.Add("NETCA Sub-1 ClassC CA");

            foreach (string invalidName in lstInvalidName)
            {
                if (0 == String.Compare(issuerName, invalidName))
                {
                    return true;
                }
            }
            return false;
        }

        /*清理NETCAPKI里的证书*/
        public static void CleanNetcaPKICertStore()
        {
            // Walking from the last index down to 0 means a deletion can only affect positions
            // that have already been visited.
            IntPtr storeHandle = Interop.NetcaPKICertOpenStore(NETCA_PKI_CERT_STORE_TYPE_CURRENT_USER, InteropHelper.Utf8Encode("my"));
            int count = Interop.NetcaPKICertGetStoreCertCount(storeHandle);
            for (int i = count - 1; i >= 0; i--)
            {
                IntPtr certHandle = Interop.NetcaPKICertGetStoreCert(storeHandle, i);
                if (storeHandle != IntPtr.Zero)
                {
                    //删除存储区中证书
                    Interop.NetcaPKICertDeleteStoreCert(storeHandle, certHandle);
                }
                // Every handle fetched by index is freed, whether or not it was deleted.
                Interop.NetcaPKICertFreeCert(certHandle);
            }
            Interop.NetcaPKICertCloseStore(storeHandle);             //关闭存储区
        }

        /*检查存储区中是否有该证书*/
        public static bool HasInNetcaPKICertStore(IntPtr hMatchCert)
        {
            // Used by RegCert to skip certificates the NETCA store already holds; the comparison
            // is done by NetcaPKICertEqual.
            IntPtr storeHandle = Interop.NetcaPKICertOpenStore(NETCA_PKI_CERT_STORE_TYPE_CURRENT_USER, InteropHelper.Utf8Encode("my"));
            int count = Interop.NetcaPKICertGetStoreCertCount(storeHandle);
            for (int i = count - 1; i >= 0; i--)
            {
                IntPtr certHandle = Interop.NetcaPKICertGetStoreCert(storeHandle, i);
                if (storeHandle != IntPtr.Zero)
                {
                    if (Interop.NetcaPKICertEqual(hMatchCert, certHandle) == 1)
                    {
                        // On a match, both the store and the fetched handle are released before
                        // returning, matching the cleanup done at the end of the loop.
                        Interop.NetcaPKICertCloseStore(storeHandle);
                        Interop.NetcaPKICertFreeCert(certHandle);
                        return true;
                    }
                }
                Interop.NetcaPKICertFreeCert(certHandle);
            }
            Interop.NetcaPKICertCloseStore(storeHandle);             //关闭存储区
            return false;
        }

        /*清理Windows存储区中非法NETCA证书*/
        public static void CleanWinStoreInvalidNetcaCert()
        {
            try
            {
                // The store name is marshalled as UTF-16 for the Windows API; it is freed right
                // after CertOpenStore returns.
                IntPtr storeName = Marshal.StringToHGlobalUni("my");
                IntPtr storeHandle = Interop.CertOpenStore(CERT_STORE_PROV_SYSTEM, 0, 0, CERT_STORE_OPEN_EXISTING_FLAG | CERT_SYSTEM_STORE_CURRENT_USER,
                                       storeName);
                Marshal.FreeHGlobal(storeName);
                if (storeHandle == IntPtr.Zero)
                {
                    return;
                }
                IntPtr pProvInfoBuffer = IntPtr.Zero;
                IntPtr prevContext = IntPtr.Zero;
                IntPtr matchedContext = IntPtr.Zero;
                /*清理非法证书*/

                matchedContext = Interop.CertEnumCertificatesInStore(storeHandle, prevContext);
                while (matchedContext != IntPtr.Zero)
                {
                    UInt32 cbData = 0;
                    // This is a two-call pattern. The first call with a null buffer only fills
                    // cbData with the needed size, and the second call fills a buffer of that
                    // size. Certificates without key provider info fail the first call and are
                    // left alone.
                    if (Interop.CertGetCertificateContextProperty(matchedContext, CERT_KEY_PROV_INFO_PROP_ID, IntPtr.Zero, ref cbData))
                    {
                        pProvInfoBuffer = Marshal.AllocHGlobal((Int32)cbData);
                        if (Interop.CertGetCertificateContextProperty(matchedContext, CERT_KEY_PROV_INFO_PROP_ID, pProvInfoBuffer, ref cbData))
                        {
                            CRYPT_KEY_PROV_INFO_Ex keyProvInfo = (CRYPT_KEY_PROV_INFO_Ex)System.Runtime.InteropServices.Marshal.PtrToStructure(pProvInfoBuffer, typeof(CRYPT_KEY_PROV_INFO_Ex));
                            // A certificate bound to either of the two NETCA provider names is
                            // deleted. One with an empty provider name is judged by its issuer CN
                            // via IsInvalidNetcaCert instead.
                            if ("" != keyProvInfo.pwszProvName)
                            {
                                if (0 == String.Compare(keyProvInfo.pwszProvName, "NETCA CRYPTO RSA Cryptographic Provider"))
                                {
                                    // CertDeleteCertificateFromStore frees the context it is
                                    // given. Deleting a duplicate keeps matchedContext alive for
                                    // the next CertEnumCertificatesInStore call.
                                    IntPtr copyCertHandle = Interop.CertDuplicateCertificateContext(matchedContext);
                                    Interop.CertDeleteCertificateFromStore(copyCertHandle);
                                }
                                if (0 == String.Compare(keyProvInfo.pwszProvName, "NETCA SM2 CNG Provider"))
                                {
                                    IntPtr copyCertHandle = Interop.CertDuplicateCertificateContext(matchedContext);
                                    Interop.CertDeleteCertificateFromStore(copyCertHandle);
                                }
                            }
                            else if (true == IsInvalidNetcaCert(matchedContext))
                            {
                                IntPtr copyCertHandle = Interop.CertDuplicateCertificateContext(matchedContext);
                                Interop.CertDeleteCertificateFromStore(copyCertHandle);
                            }
                        }
                        // The property buffer is allocated once per certificate that has the
                        // property and freed here after the checks.
                        Marshal.FreeHGlobal(pProvInfoBuffer);
                    }
                    matchedContext = Interop.CertEnumCertificatesInStore(storeHandle, matchedContext);
                }
                Interop.CertCloseStore(storeHandle, 0);
            }
            catch
            {
                //在第一次执行时候因为没有windows存储区中没有可以删除的证书，会报错误，不予理睬，继续操作
            }
        }

        /*移除指定证书*/
        public static bool UnRegCert(IntPtr hCert)
        {
            int ret = 0;
            if (hCert == IntPtr.Zero)
            {
                return false;
            }
            /*1.获取encode*/
            IntPtr pEncodeValue;
            int nEncodeValueLen;
            // The certificate is exported as DER so that a matching Windows context can be built;
            // anything other than 1 is treated as failure.
            ret = Interop.NetcaPKICertGetCertEncode(hCert, NETCA_PKI_CERT_ENCODE_DER, out pEncodeValue, out nEncodeValueLen);
            if (ret != 1)
            {
                return false;
            }
            IntPtr curContext = Interop.CertCreateCertificateContext(X509_ASN_ENCODING, pEncodeValue, nEncodeValueLen);
            Interop.NetcaPKICryptoFreeMemory(pEncodeValue);

            if (curContext == IntPtr.Zero)
            {
                return false;
            }
            /*2.转换*/
            PCCERT_CONTEXT curCertContext = new PCCERT_CONTEXT();
            Byte[] curBuffer = new Byte[1024];
            // Only Marshal.SizeOf(PCCERT_CONTEXT) bytes are copied, so the 1024-byte buffer just
            // has to be at least that large. The struct is then rebuilt from the buffer to reach
            // pCertInfo.
            Marshal.Copy(curContext, curBuffer, 0, Marshal.SizeOf(curCertContext));
            curCertContext = (PCCERT_CONTEXT)InteropHelper.BytesToStruct(curBuffer, curCertContext.GetType());

            IntPtr storeName = Marshal.StringToHGlobalUni("my");
            IntPtr storeHandle = Interop.CertOpenStore(CERT_STORE_PROV_SYSTEM, 0, 0, CERT_STORE_OPEN_EXISTING_FLAG | CERT_SYSTEM_STORE_CURRENT_USER,
                               storeName);
            Marshal.FreeHGlobal(storeName);
            if (storeHandle == IntPtr.Zero)
            {
                Interop.CertFreeCertificateContext(curContext);
                return false;
            }
            IntPtr prevContext = IntPtr.Zero;
            IntPtr matchedContext = Interop.CertEnumCertificatesInStore(storeHandle, prevContext);
            PCCERT_CONTEXT matchedCertContext = new PCCERT_CONTEXT();
            Byte[] matchedCertBuffer = new Byte[1024];
            while (matchedContext != IntPtr.Zero)
            {
                matchedCertContext = new PCCERT_CONTEXT();
                matchedCertBuffer = new Byte[1024];
                Marshal.Copy(matchedContext, matchedCertBuffer, 0, Marshal.SizeOf(matchedCertContext));
                matchedCertContext = (PCCERT_CONTEXT)InteropHelper.BytesToStruct(matchedCertBuffer, matchedCertContext.GetType());

                // The comparison uses the certificate info blocks, so it matches on issuer and
                // serial rather than on the raw bytes.
                if (true == Interop.CertCompareCertificate(X509_ASN_ENCODING | PKCS_7_ASN_ENCODING, matchedCertContext.pCertInfo, curCertContext.pCertInfo))
                {
                    // The match is deleted directly, which frees matchedContext. The loop must
                    // stop here because that context can no longer be passed to the enumerator.
                    Interop.CertDeleteCertificateFromStore(matchedContext);
                    break;
                }
                matchedContext = Interop.CertEnumCertificatesInStore(storeHandle, matchedContext);
            }
            Interop.CertCloseStore(storeHandle, 0);
            Interop.CertFreeCertificateContext(curContext);
            //移除NETCA_PKI_Handle
            IntPtr pStoreHandle = Interop.NetcaPKICertOpenStore(NETCA_PKI_CERT_STORE_TYPE_CURRENT_USER, InteropHelper.Utf8Encode("my"));
            if (pStoreHandle != IntPtr.Zero)
            {
                Interop.NetcaPKICertDeleteStoreCert(pStoreHandle, hCert);
                Interop.NetcaPKICertCloseStore(pStoreHandle);             //关闭存储区
            }
            else
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Expects exactly 15 characters, read as yyyyMMddHHmmss plus one more character that is
        /// not read. Any other length gives DateTime.MinValue. Example: "20301231160000Z" parses to
        /// 2030-12-31 16:00:00, and adding eight hours gives 2031-01-01 00:00:00.
        /// </summary>
        private static DateTime GetDateTime(string strdate)
        {
            if (strdate.Length != 15)
            {
                return DateTime.MinValue;
            }

            char[] buffer = strdate.ToCharArray();
            int nYear = System.Convert.ToInt32(new string(buffer, 0, 4), 10);
            int nMouth = System.Convert.ToInt32(new string(buffer, 4, 2), 10);
            int nDay = System.Convert.ToInt32(new string(buffer, 6, 2), 10);
            int nHour = System.Convert.ToInt32(new string(buffer, 8, 2), 10);
            int nMin = System.Convert.ToInt32(new string(buffer, 10, 2), 10);
            int nSec = System.Convert.ToInt32(new string(buffer, 12, 2), 10);

            DateTime DateTimeValue = new DateTime(nYear, nMouth, nDay, nHour, nMin, nSec);
            // Every parsed date is shifted forward by eight hours before it is returned.
            System.TimeSpan t = new TimeSpan(8, 0, 0);
            DateTimeValue += t;
            return DateTimeValue;
        }

        /// <summary>
        /// If the end-date attribute cannot be read, the certificate counts as not expired. If the
        /// string has the wrong length, GetDateTime gives MinValue, the difference to now is hugely
        /// positive, and the certificate counts as expired.
        /// </summary>
        private static bool isexpired(IntPtr hCert)
        {
            int ret = 0;
            IntPtr strValueBuffer;
            ret = Interop.NetcaPKICertGetCertStringAttribute(hCert, NETCA_PKI_CERT_ATTRIBUTE_VALIDITY_END, out strValueBuffer);
            if (ret != 1)
            {
                return false;
            }
            String sValue = InteropHelper.GetUtf8String(strValueBuffer);
            DateTime expireDate = GetDateTime(sValue);
            Interop.NetcaPKICryptoFreeMemory(strValueBuffer);
            if ((DateTime.Now - expireDate).TotalSeconds > 0)
            {
                //已经过期了
                return true;
            }
            return false;
        }

        /// <summary>
        /// True if either the digital signature or the non-repudiation bit is set. Example: key
        /// usage 0x02 gives true, and 0x0C gives false.
        /// </summary>
        private static bool isCanUseForSignature(IntPtr hCert)
        {
            int nKeyUsage, ret = 0;
            ret = Interop.NetcaPKICertGetCertIntegerAttribute(hCert, NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE, out nKeyUsage);
            if (ret != 1)
            {
                return false;
            }

            if ((nKeyUsage & KEY_USAGE_DIGITAL_SIGNATURE) == KEY_USAGE_DIGITAL_SIGNATURE ||
                (nKeyUsage & KEY_USAGE_NON_REPUDIATION) == KEY_USAGE_NON_REPUDIATION)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True if key encipherment or data encipherment is set. Example: 0x04 gives true, and 0x01
        /// gives false.
        /// </summary>
        private static bool isCanUseForEncryption(IntPtr hCert)
        {
            int nKeyUsage, ret = 0;
            ret = Interop.NetcaPKICertGetCertIntegerAttribute(hCert, NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE, out nKeyUsage);
            if (ret != 1)
            {
                return false;
            }
            if ((nKeyUsage & KEY_USAGE_KEY_ENCIPHERMENT) == KEY_USAGE_KEY_ENCIPHERMENT ||
                (nKeyUsage & KEY_USAGE_DATA_ENCIPHEREMENT) == KEY_USAGE_DATA_ENCIPHEREMENT )
            {
                return true;
            }
            return false;
        }
        /*是否是加密证书*/
        private static bool IsEncCert(IntPtr hCert)
        {
            // True only when at least one encryption-related bit is set and no other bit is.
            // Example: 0x0C gives true, 0x0D (with the digital signature bit) gives false, and 0
            // gives false.
            int nKeyUsage, ret = 0;
            ret = Interop.NetcaPKICertGetCertIntegerAttribute(hCert, NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE, out nKeyUsage);
            if (ret != 1)
            {
                return false;
            }
            if ((nKeyUsage & (KEY_USAGE_KEY_ENCIPHERMENT | KEY_USAGE_DATA_ENCIPHEREMENT |
                              KEY_USAGE_ENCIPHER_ONLY | KEY_USAGE_DECIPHER_ONLY)) != 0
                &&
               (nKeyUsage & ~(KEY_USAGE_KEY_ENCIPHERMENT | KEY_USAGE_DATA_ENCIPHEREMENT | KEY_USAGE_ENCIPHER_ONLY | KEY_USAGE_DECIPHER_ONLY)) == 0)
            {
                return true;
            }
            return false;
        }

        /*判断是否要导入证书*/
        private static bool CanRegisterCertStatus(IntPtr hCert)
        {
            // Only certificates that are both expired and able to sign are refused. An expired
            // encryption-only certificate is still registered, and one whose attributes cannot be
            // read is registered too.
            if (isexpired(hCert) && isCanUseForSignature(hCert))
            {
                return false;
            }
            return true;
        }

        /*当Windows里没有该证书，则在我的个人证书里添加*/
        public static bool RegCert(IntPtr hCert, CRYPT_KEY_PROV_INFO pInfo)
        {
            // Returns true for a null handle, a failed export or a failed context creation only in
            // the negative sense: those give false. An expired signing certificate that is
            // skipped, and one already present in the NETCA store, still give true.
            int pInfoLength = InteropHelper.GetStringLength(pInfo.pwszProvName);
            int ret = 0;
            if (hCert == IntPtr.Zero)
            {
                return false;
            }
            /*1.获取encode*/
            IntPtr pEncodeValue;
            int nEncodeValueLen = 0;
            ret = Interop.NetcaPKICertGetCertEncode(hCert, NETCA_PKI_CERT_ENCODE_DER, out pEncodeValue, out nEncodeValueLen);
            if (ret != 1)
            {
                return false;
            }
            IntPtr curContext = Interop.CertCreateCertificateContext(X509_ASN_ENCODING, pEncodeValue, nEncodeValueLen);
            Interop.NetcaPKICryptoFreeMemory(pEncodeValue);

            if (curContext == IntPtr.Zero)
            {
                return false;
            }

            CRYPT_DATA_BLOB pCryData = new CRYPT_DATA_BLOB();
            pCryData.cbData = 0;
            pCryData.pbData = IntPtr.Zero;
            //属性管理， 显示名称CERT_FRIENDLY_NAME_PROP_ID = 11;
            IntPtr pNameBuffer;
            // The friendly name is set only when the display name can be read, in the form
            // "<display name>-加密" for encryption certificates and "<display name>-签名" otherwise.
            ret = Interop.NetcaPKICertGetCertStringAttribute(hCert, NETCA_PKI_CERT_ATTRIBUTE_SUBJECT_DISPLAY_NAME, out pNameBuffer);


            if (ret == 1)
            {
                string strFriendlyNamePKI = InteropHelper.GetUtf8String(pNameBuffer);
                Interop.NetcaPKICryptoFreeMemory(pNameBuffer);
                strFriendlyNamePKI = strFriendlyNamePKI + "-";
                if (IsEncCert(hCert))
                {
                    strFriendlyNamePKI+="加密";
                }
                else
                {
                    strFriendlyNamePKI+="签名";
                }

                // The byte count is for UTF-16 text plus the two-byte terminator. Example:
                // "ABC-签名" has 6 characters, giving 6*2+2 = 14 bytes.
                pCryData.cbData = strFriendlyNamePKI.Length * 2 + 2;
                pCryData.pbData = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(strFriendlyNamePKI);
                int nCryData = System.Runtime.InteropServices.Marshal.SizeOf(pCryData);
                IntPtr pCryDataTemp = System.Runtime.InteropServices.Marshal.AllocHGlobal(nCryData);
                // The blob struct is copied to unmanaged memory because the property call takes a
                // pointer to it. Both that copy and the string are freed once the property has
                // been set.
                System.Runtime.InteropServices.Marshal.StructureToPtr(pCryData, pCryDataTemp, true);

                Interop.CertSetCertificateContextProperty(curContext, CERT_FRIENDLY_NAME_PROP_ID, 0, pCryDataTemp);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pCryDataTemp);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pCryData.pbData);
            }

            int nProvInfo = System.Runtime.InteropServices.Marshal.SizeOf(pInfo);
            IntPtr pProvInfo = System.Runtime.InteropServices.Marshal.AllocHGlobal(nProvInfo);
            System.Runtime.InteropServices.Marshal.StructureToPtr(pInfo, pProvInfo, true);

            // Attaching the key pair's provider info ties the Windows certificate to the key
            // container reported by NetcaPKIGetKeypairMSProvInfo.
            Interop.CertSetCertificateContextProperty(curContext, CERT_KEY_PROV_INFO_PROP_ID, 0, pProvInfo);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pProvInfo);

            if (CanRegisterCertStatus(hCert))
            {
                IntPtr netcaStoreHandle = Interop.NetcaPKICertOpenStore(NETCA_PKI_CERT_STORE_TYPE_CURRENT_USER, InteropHelper.Utf8Encode("my"));
                /*在NETCA_PKI_Handle里检查证书是否存在,存在则退出*/
                if (HasInNetcaPKICertStore(hCert))
                {
                    Interop.NetcaPKICertCloseStore(netcaStoreHandle);
                    Interop.CertFreeCertificateContext(curContext);
                    return true;
                }

                /*添加到NETCA_PKI_Handle*/
                ret = Interop.NetcaPKICertAddStoreCert(netcaStoreHandle, hCert);
                Interop.NetcaPKICertCloseStore(netcaStoreHandle);


                IntPtr storeName = Marshal.StringToHGlobalUni("my");
                /*在Windows私人证书里添加*/
                IntPtr storeHandle = Interop.CertOpenStore(CERT_STORE_PROV_SYSTEM, 0, 0, CERT_STORE_OPEN_EXISTING_FLAG | CERT_SYSTEM_STORE_CURRENT_USER,
                               storeName);
                Marshal.FreeHGlobal(storeName);
                IntPtr storedContext = IntPtr.Zero;
                /*在当前证书里添加，并强制覆盖*/
                Interop.CertAddCertificateContextToStore(storeHandle, curContext, CERT_STORE_ADD_REPLACE_EXISTING, out storedContext);
                // The context returned for the added certificate is only released; the local
                // curContext is freed separately at the end.
                Interop.CertFreeCertificateContext(storedContext);
                Interop.CertCloseStore(storeHandle, 0);
            }
            Interop.CertFreeCertificateContext(curContext);
            return true;
        }

        /*当Windows里没有该证书，则在我的个人证书里添加*/
        private static bool RegKeyPairCerts(IntPtr hKeypair)
        {
            // The key pair handle is freed here on every path except a null handle, so
            // RegKeyPairCertsOperator does not free it itself.
            int nCount = 0, i = 0, ret = 0;

            IntPtr hCert = IntPtr.Zero;
            if (hKeypair == IntPtr.Zero)
            {
                return false;
            }
            CRYPT_KEY_PROV_INFO pInfo = new CRYPT_KEY_PROV_INFO();
            // The provider info is fetched once and shared by every certificate of the key pair.
            ret  = Interop.NetcaPKIGetKeypairMSProvInfo(hKeypair, out pInfo);
            if (ret != 1)
            {
                Interop.NetcaPKICryptoFreeKeypair(hKeypair);
                return false;
            }

            nCount = Interop.NetcaPKICryptoGetCertificateCount(hKeypair);
            for (i = 0; i < nCount; i++)
            {
                // Certificate handles are not freed here, because they stay in CertHandleList for
                // later removal.
                ret = Interop.NetcaPKICryptoGetCertificate(hKeypair, i, out hCert);
                if (ret == 1)
                {
                    RegCert(hCert, pInfo);
                    // Kept so that UnRegNetcaCertsToMSStore can remove it again.
                    CertHandleList.Add(hCert);
                }
            }

            // The provider strings are released only after the loop, since each RegCert call reads
            // pInfo's pointers.
            if (pInfo.pwszProvName != IntPtr.Zero)
            {
                Interop.NetcaPKICryptoFreeMemory(pInfo.pwszProvName);
            }
            if (pInfo.pwszContainerName != IntPtr.Zero)
            {
                Interop.NetcaPKICryptoFreeMemory(pInfo.pwszContainerName);
            }

            Interop.NetcaPKICryptoFreeKeypair(hKeypair);
            return true;
        }

        /*对设备集进行遍历,*/
        public static void RegKeyPairCertsOperator(IntPtr hDevice)
        {
            // Key pairs are fetched by index; RegKeyPairCerts takes ownership of each handle it
            // receives.
            int nKeypairCount = Interop.NetcaPKICryptoGetKeypairCount(hDevice);
            for (int i = 0; i < nKeypairCount; i++)
            {
                IntPtr pKeypairHandle = Interop.NetcaPKICryptoGetKeypair(hDevice, i);
                RegKeyPairCerts(pKeypairHandle);
            }
        }
        /*取消注册的证书列表，专门供退出时取消证书*/
        public static List<IntPtr/*HANDLE*/> CertHandleList = new List<IntPtr/*HANDLE*/>();
        /*移除所有证书*/
        public static void UnRegNetcaCertsToMSStore()
        {
            // Each stored handle is passed through UnRegCert and the list is then cleared, so a
            // second call does nothing until certificates are registered again.
            foreach (IntPtr certHandle in CertHandleList)
            {
                RegNetcaCertsToMSStoreOperator.UnRegCert(certHandle);
            }
            CertHandleList.Clear();
        }

        /*将所有证书添加到Windows*/
        public static void RegNetcaCertsToMSStore()
        {
            int nCount = 0, i = 0;
            /*1.获取设备集*/
            IntPtr devicesHandle = Interop.NetcaPKICryptoGetAllDevices(NETCA_PKI_DEVICE_TYPE_ANY, 0);
            if (devicesHandle == IntPtr.Zero)
            {
                // A failure to get the device set is only written to the console.
                Console.Write("获取设备集失败！\n");
            }
            try
            {
                /*2.获取设备*/
                nCount = Interop.NetcaPKICryptoGetDeviceCount(devicesHandle);
                // Each device handle is freed right after its key pairs have been processed. The
                // device set itself is freed in the finally block, even if processing throws.
                for (i = 0; i < nCount; i++)
                {
                    /*2.1获取设备句柄*/
                    IntPtr deviceHandle = Interop.NetcaPKICryptoGetDevice(devicesHandle, i);
                    /*3.对密钥对从owner,administrator,other的信任证书进行注册*/
                    RegKeyPairCertsOperator(deviceHandle);
                    Interop.NetcaPKICryptoFreeDevice(deviceHandle);
                }
            }
            finally
            {
                if (devicesHandle != IntPtr.Zero)
                {
                    Interop.NetcaPKICryptoFreeDevices(devicesHandle);
                }
            }
        }
    }
}
