/*
 * Collects an encryption certificate plus signed and plain code data from a key device and sends
 * them to a SOAP service, then writes the envelopes the service returns back onto the device. Each
 * device family (NETCA, SZCA, BJCA, GDCA) has Get/Download methods that build three strings and
 * pass them to LicCodeUpdate, which routes "Lic" to UpdateGSXX and "Code" to UpdateJGDM and
 * returns null when the call throws. The Set methods take a returned envelope and hand it to the
 * device library: the BJCA ones decrypt, Base64-decode, split on one separator and rejoin with
 * "&&&" before writing. The GDCA Set methods first save the envelope to a .dat file and share the
 * static password and PWResult fields. SetLic_GDCA or SetLic_GDCAWithPassword should run before
 * SetCopy_GDCA so the copy step can reuse the PIN instead of prompting again.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.COM.GDCA;

using ValviRa.Windows.CommonClass.JudgeEncryptCert;
namespace ValviRa.Windows.MainForm.ToolbarForm
{
    /// <summary>
    /// 更新类
    /// </summary>
    class LicAndCopyUpdate
    {
        /// <summary>
        /// Created once when the class is first used, from the endpoint configuration named
        /// "ServiceSoap", and shared by every service call in this class; a missing endpoint entry
        /// surfaces as a type initialization failure on first use of any member.
        /// </summary>
        private static ValviRa.Windows.MainForm.NORVOBEXServiceReference.ServiceSoapClient norvobexService = new NORVOBEXServiceReference.ServiceSoapClient("ServiceSoap");
        private static ValviRa.Windows.COM.WebReference.Service norvobexWebService = new COM.WebReference.Service();

        #region NETCA
        /// <summary>
        /// Asks the NETCA library for candidate certificates and keeps the last non-null one that
        /// JudgeCert.isEncryptCert accepts, e.g. [signCert, null, encCert] yields encCert; returns
        /// "" when none qualifies, so the service receives an empty certificate rather than null.
        /// </summary>
        private static string GetCert_NETCA()
        {
            string[] strCerts = COM.NETCA.GetNetcaCerts.GetCertsForUpdate(COM.NETCA.GetNetcaCerts.checkNetCA());
            string rightCert = "";
            for (int i = 0; i < strCerts.Length; i++)
            {
                if (strCerts[i] != null)
                {
                    bool isEncryptCert = JudgeCert.isEncryptCert(strCerts[i]);
                    if (isEncryptCert)
                    {
                        // No break: a later matching entry overwrites an earlier one, so the last
                        // encryption certificate in the array wins.
                        rightCert = strCerts[i];
                    }
                }
            }

            return rightCert;
        }
        /// <summary>
        /// Same selection as GetCert_NETCA, but the candidates come from the device identified by
        /// deviceSN.
        /// </summary>
        private static string GetCert_NETCAWithSN(string deviceSN)
        {
            string[] strCerts = COM.NETCA.GetNetcaCerts.GetCertsForUpdateWithSN(deviceSN);
            string rightCert = "";
            for (int i = 0; i < strCerts.Length; i++)
            {
                if (strCerts[i] != null)
                {
                    bool isEncryptCert = JudgeCert.isEncryptCert(strCerts[i]);
                    if (isEncryptCert)
                    {
                        rightCert = strCerts[i];
                    }
                }
            }

            return rightCert;
        }

        /// <summary>
        /// Download variant: only the certificate is real; sign and nature data are sent as null to
        /// the "Lic" route.
        /// </summary>
        public static string DownLoadLic_NETCA(string deviceSN)
        {
            string certbody = GetCert_NETCAWithSN(deviceSN);
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NETCA-----\ncertbody：" + certbody + "！\n");
            string SignData_Lic_NETCA = null;
            string NatureData_Lic_NETCA = null;
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NatureData_Lic_NETCA：" + NatureData_Lic_NETCA + "！\n");
            return LicCodeUpdate("NETCA", "Lic", certbody, SignData_Lic_NETCA, NatureData_Lic_NETCA);
        }

        /// <summary>
        /// An empty deviceSN (the default) picks the general certificate lookup, any other value
        /// the serial-specific one; the same deviceSN is passed to getBusinessLicSignData either
        /// way.
        /// </summary>
        public static string GetLicUpdate_NETCA(string deviceSN = "")
        {
            //证书
            string certbody = "";
            
            if (deviceSN != "")
            {
                certbody = GetCert_NETCAWithSN(deviceSN);
            }
            else
            {
                certbody = GetCert_NETCA();
            }

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NETCA-----\ncertbody：" + certbody + "！\n");

            string SignData_Lic_NETCA = COM.NETCA.GetNetcaCerts.getBusinessLicSignData(deviceSN);

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NETCA-----\nSignData_Lic_NETCA：" + SignData_Lic_NETCA + "！\n");
            // Strips trailing NUL characters the signing call can leave, e.g. "abc\0\0" becomes
            // "abc".
            SignData_Lic_NETCA = SignData_Lic_NETCA.TrimEnd('\0');

            string NatureData_Lic_NETCA = null;
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NatureData_Lic_NETCA：" + NatureData_Lic_NETCA + "！\n");
            return LicCodeUpdate("NETCA", "Lic", certbody, SignData_Lic_NETCA, NatureData_Lic_NETCA);
        }

        public static string GetCopyUpdate_NETCA(string deviceSN = "")
        {
            //证书
            string certbody = "";
            if (deviceSN != "")
            {
                certbody = GetCert_NETCAWithSN(deviceSN);
            }
            else
            {
                certbody = GetCert_NETCA();
            }
            //签名得到JSON结果          
            string SignData_Code_NETCA = COM.NETCA.GetNetcaCerts.getCodeCardSignData(deviceSN);
            // Null is mapped to "" so the TrimEnd below cannot throw; an empty signature is still
            // sent to the service.
            if (string.IsNullOrEmpty(SignData_Code_NETCA))
                SignData_Code_NETCA = "";
            SignData_Code_NETCA = SignData_Code_NETCA.TrimEnd('\0');

            string NatureData_Code_NETCA = null;
            // The service is called before the logging below, so these log lines are written after
            // the result is known, including when LicCodeUpdate returned null.
            string resultCopy = LicCodeUpdate("NETCA", "Code", certbody, SignData_Code_NETCA, NatureData_Code_NETCA);

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NETCA-----\ncertbody：" + certbody + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NETCA-----\nSignData_Code_NETCA：" + SignData_Code_NETCA + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NETCA-----\nNatureData_Code_NETCA：" + NatureData_Code_NETCA + "！\n");
            return resultCopy;
        }

        /// <summary>
        /// Passes the envelope, the PIN flag and the serial straight to the NETCA writer and
        /// returns its integer code unchanged.
        /// </summary>
        public static int SetLic_NETCA(string SignEnvelop_Lic, bool isInputPin, string deviceSN = "")
        {
            return COM.NETCA.EnvelopeDecrypt.EnvelopOpeator.WriteBussinessCodeFromEnvelop(SignEnvelop_Lic, isInputPin, deviceSN);

        }

        /// <summary>
        /// Copy counterpart of SetLic_NETCA, writing through WriteOrgeCodeFromEnvelop and returning
        /// its code unchanged.
        /// </summary>
        public static int SetCopy_NETCA(string SignEnvelop_Copy, bool isInputPin, string deviceSN = "")
        {
            return COM.NETCA.EnvelopeDecrypt.EnvelopOpeator.WriteOrgeCodeFromEnvelop(SignEnvelop_Copy, isInputPin, deviceSN);
        }

        #endregion

        #region SZCA
        /// <summary>
        /// Reads the single encryption certificate from the SZCA library and returns it only when
        /// JudgeCert.isEncryptCert accepts it, otherwise "".
        /// </summary>
        private static string GetCert_SZCA()
        {
            string encryptCert = COM.SZCA.SZCA_Com.GetCertData(COM.SZCA.SZCA_Com.CertType.EncryptCert);

            bool isEncryptCert = JudgeCert.isEncryptCert(encryptCert);

            string rightCert = "";
            if (isEncryptCert)
            {
                rightCert = encryptCert;
            }
            return rightCert;
        }
        /// <summary>
        /// The same BL code string is sent twice: envelope-encrypted as SignData and Base64-encoded
        /// as NatureData, so the service gets both forms of one value.
        /// </summary>
        public static string GetLicUpdate_SZCA()
        {
            string certbody = GetCert_SZCA();
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SZCA-----\ncertbody：" + certbody + "！\n");

            string jsonBlCode = COM.SZCA.SZCA_Com.GetBLCode();
            string SignData_Lic_SZCA = COM.SZCA.SZCA_Com.EnvelopEncrypt(jsonBlCode);

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SignData_Lic_SZCA：" + SignData_Lic_SZCA + "！\n");

            //Base64编码
            string NatureData_Lic_SZCA = COM.SZCA.SZCA_Com.Base64Encode(jsonBlCode);
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NatureData_Lic_SZCA：" + NatureData_Lic_SZCA + "！\n");
            return LicCodeUpdate("SZCA", "Lic", certbody, SignData_Lic_SZCA, NatureData_Lic_SZCA);
        }

        /// <summary>
        /// Download variant: sign and nature data are empty strings here, not null as in
        /// DownLoadLic_NETCA.
        /// </summary>
        public static string DownloadLic_SZCA()
        {
            string certbody = GetCert_SZCA();
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SZCA-----\ncertbody：" + certbody + "！\n");

            string SignData_Lic_SZCA = "";

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SignData_Lic_SZCA：" + SignData_Lic_SZCA + "！\n");


            string NatureData_Lic_SZCA = "";
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NatureData_Lic_SZCA：" + NatureData_Lic_SZCA + "！\n");
            return LicCodeUpdate("SZCA", "Lic", certbody, SignData_Lic_SZCA, NatureData_Lic_SZCA);
        }

        /// <summary>
        /// Mirrors GetLicUpdate_SZCA with the CC code and the "Code" route, and writes no log
        /// lines.
        /// </summary>
        public static string GetCopyUpdate_SZCA()
        {
            //证书
            string certbody = GetCert_SZCA();

            string ccCode = COM.SZCA.SZCA_Com.GetCCCode();

            string SignData_Code_SZCA = COM.SZCA.SZCA_Com.EnvelopEncrypt(ccCode);

            string NatureData_Code_SZCA = COM.SZCA.SZCA_Com.Base64Encode(ccCode);


            return LicCodeUpdate("SZCA", "Code", certbody, SignData_Code_SZCA, NatureData_Code_SZCA);
        }
        #endregion

        #region BJCA
        /// <summary>
        /// The BJCA certificate is taken as returned by GetUserEncCert, without the isEncryptCert
        /// filter the other families apply, and is also the key passed to EnvelopEncrypt.
        /// </summary>
        public static string GetLicUpdate_BJCA()
        {
            //证书
            string certbody = COM.BJCA.BJCA_COM.GetUserEncCert();

            string strBlCode = COM.BJCA.BJCA_COM.GetBLCode();

            string SignData_Lic_BJCA = COM.BJCA.BJCA_COM.EnvelopEncrypt(certbody, strBlCode);

            string NatureData_Lic_BJCA = "";

            // Encoding.Default is the machine's ANSI code page on .NET Framework, so the bytes
            // depend on system locale; SetLic_BJCA decodes with the same encoding. Example: "AB"
            // gives bytes 0x41 0x42 and Base64 "QUI=".
            byte[] bytes = System.Text.Encoding.Default.GetBytes(strBlCode);
            if (bytes != null)
                NatureData_Lic_BJCA = Convert.ToBase64String(bytes);

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "BJCA-----\ncertbody：" + certbody + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SignData_Lic_BJCA：" + SignData_Lic_BJCA + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NatureData_Lic_BJCA：" + NatureData_Lic_BJCA + "！\n");

            return LicCodeUpdate("BJCA", "Lic", certbody, SignData_Lic_BJCA, NatureData_Lic_BJCA);
        }

        /// <summary>
        /// Copy counterpart of GetLicUpdate_BJCA: the CC code is read first, then enveloped with
        /// the user encryption certificate and Base64-encoded as plain data.
        /// </summary>
        public static string GetCopyUpdate_BJCA()
        {
            string ccCode = COM.BJCA.BJCA_COM.GetCCCode();

            string certbody = COM.BJCA.BJCA_COM.GetUserEncCert();
            string SignData_Code_BJCA = COM.BJCA.BJCA_COM.EnvelopEncrypt(certbody, ccCode);


            string NatureData_Code_BJCA = "";
            byte[] bytes = System.Text.Encoding.Default.GetBytes(ccCode);
            if (bytes != null)
                NatureData_Code_BJCA = Convert.ToBase64String(bytes);

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "BJCA-----\ncertbody：" + certbody + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "BJCA-----\nSignData_Code_BJCA：" + SignData_Code_BJCA + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "BJCA-----\nNatureData_Code_BJCA：" + NatureData_Code_BJCA + "！\n");

            return LicCodeUpdate("BJCA", "Code", certbody, SignData_Code_BJCA, NatureData_Code_BJCA);

        }

        /// <summary>
        /// Download variant: sends the certificate with empty sign and nature data to the "Lic"
        /// route.
        /// </summary>
        public static string DownloadLic_BJCA()
        {
            //证书
            string certbody = COM.BJCA.BJCA_COM.GetUserEncCert();

            string SignData_Lic_BJCA = "";

            string NatureData_Lic_BJCA = "";
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "BJCA-----\ncertbody：" + certbody + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "BJCA-----\nSignData_Code_BJCA：" + SignData_Lic_BJCA + "！\n");
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "BJCA-----\nNatureData_Code_BJCA：" + NatureData_Lic_BJCA + "！\n");

            return LicCodeUpdate("BJCA", "Lic", certbody, SignData_Lic_BJCA, NatureData_Lic_BJCA);

        }

        /// <summary>
        /// Returns 0 when SetBLCode succeeds and -1 at the first failing step, logging each step;
        /// library failures also log GetLastErrCode.
        /// </summary>
        public static int SetLic_BJCA(string SignEnvelop_Lic)
        {
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nSignEnvelop_Lic：" + SignEnvelop_Lic + "！\n");
            string business_License = COM.BJCA.BJCA_COM.EnvelopDecrypt(SignEnvelop_Lic);
            // EnvelopDecrypt signals failure with a null or empty string, which is why the error
            // code is fetched right after.
            if (string.IsNullOrEmpty(business_License))
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nEnvelopDecrypt DectyptFail (" + COM.BJCA.BJCA_COM.GetLastErrCode().ToString() + ")！\n");
                return -1;
            }
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nEnvelopDecrypt_Lic：" + business_License + "！\n");

            // Convert.FromBase64String throws FormatException on malformed input, and nothing here
            // catches it, so such input leaves this method as an exception rather than -1.
            byte[] outputb = Convert.FromBase64String(business_License);
            if (outputb == null)
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nFromBase64String Fail！\n");
                return -1;
            }
            string writeInfo = System.Text.Encoding.Default.GetString(outputb);
            if (string.IsNullOrEmpty(writeInfo))
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nSystem.Text.Encoding.Default.GetString Fail！\n");
                return -1;
            }

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nwriteInfo：" + writeInfo + "！\n");

            // The separator is the single character Encoding.Default produces for byte 16; IndexOf
            // finds only its first occurrence.
            byte[] splitByte = new byte[] { 16 };
            string splitStr = System.Text.Encoding.Default.GetString(splitByte);
            int index = writeInfo.IndexOf(splitStr);
            if (index == -1)
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nIndexOf：" + splitStr + " Fail！\n");
                return -1;
            }
            // Example: "AAA" + separator + "BBB" gives blCode "AAA" and copyCode "BBB", written as
            // "AAA&&&BBB"; any later separators stay inside copyCode, and index + 1 assumes the
            // separator is one character.
            string blCode = writeInfo.Substring(0, index);
            string copyCode = writeInfo.Substring(index + 1);
            string reslutWriteInfo = blCode + "&&&" + copyCode;
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nreslutWriteInfo：" + reslutWriteInfo + "！\n");

            bool bResultLic = COM.BJCA.BJCA_COM.SetBLCode(reslutWriteInfo);
            if (bResultLic)
            {
                return 0;
            }
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nSetBLCode Fail (" + COM.BJCA.BJCA_COM.GetLastErrCode().ToString() + ")！\n");
            return -1;
        }

        /// <summary>
        /// Same decrypt, Base64-decode, split and "&amp;&amp;&amp;" join as SetLic_BJCA, but the
        /// result is written with SetCCCode; returns 0 on success and -1 otherwise.
        /// </summary>
        public static int SetCopy_BJCA(string SignEnvelop_Copy)
        {
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nSignEnvelop_Copy：" + SignEnvelop_Copy + "！\n");
            string code = COM.BJCA.BJCA_COM.EnvelopDecrypt(SignEnvelop_Copy);
            if (string.IsNullOrEmpty(code))
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nEnvelopDecrypt DectyptFail (" + COM.BJCA.BJCA_COM.GetLastErrCode().ToString() + ")！\n");
                return -1;
            }
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nEnvelopDecrypt_Code：" + code + "！\n");

            byte[] outputb = Convert.FromBase64String(code);
            if (outputb == null)
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nFromBase64String Fail！\n");
                return -1;
            }
            string writeInfo = System.Text.Encoding.Default.GetString(outputb);
            if (string.IsNullOrEmpty(writeInfo))
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nSystem.Text.Encoding.Default.GetString Fail！\n");
                return -1;
            }
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nwriteInfo：" + writeInfo + "！\n");

            byte[] splitByte = new byte[] { 16 };
            string splitStr = System.Text.Encoding.Default.GetString(splitByte);
            int index = writeInfo.IndexOf(splitStr);
            if (index == -1)
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nIndexOf：" + splitStr + " Fail！\n");
                return -1;
            }
            string blCode = writeInfo.Substring(0, index);
            string copyCode = writeInfo.Substring(index + 1);
            string reslutWriteInfo = blCode + "&&&" + copyCode;
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetCopy_BJCA-----\nreslutWriteInfo：" + reslutWriteInfo + "！\n");
            bool bResultCopy = COM.BJCA.BJCA_COM.SetCCCode(reslutWriteInfo);
            if (bResultCopy)
            {
                return 0;
            }

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SetLic_BJCA-----\nSetCCCode Fail (" + COM.BJCA.BJCA_COM.GetLastErrCode().ToString() + ")！\n");
            return -1;
        }

        #endregion

        #region 深圳CA
        /// <summary>
        /// No checks between steps: the decrypted text is Base64-decoded and written, and
        /// SetBLCode's integer result is returned as is.
        /// </summary>
        public static int SetLic_SZCA(string SignEnvelop_Lic)
        {
            string blCode = COM.SZCA.SZCA_Com.EnvelopDecrypt(SignEnvelop_Lic);

            string Lic_info = COM.SZCA.SZCA_Com.Base64Decode(blCode);

            return COM.SZCA.SZCA_Com.SetBLCode(Lic_info);

        }

        /// <summary>
        /// Copy counterpart of SetLic_SZCA, writing through SetCCCode and returning its result
        /// unchanged.
        /// </summary>
        public static int SetCopy_SZCA(string SignEnvelop_Copy)
        {
            string copyCode = COM.SZCA.SZCA_Com.EnvelopDecrypt(SignEnvelop_Copy);
            string Copy_Info = COM.SZCA.SZCA_Com.Base64Decode(copyCode);
            return COM.SZCA.SZCA_Com.SetCCCode(Copy_Info);

        }
        #endregion

        #region 广东CA
        /// <summary>
        /// Reads certificates for the CERT slot and keeps the last one that isEncryptCert accepts
        /// after trimming. It then removes CR, LF and the PEM header and footer, so "-----BEGIN
        /// CERTIFICATE-----\r\nMIIB...\r\n-----END CERTIFICATE-----" becomes "MIIB...".
        /// </summary>
        private static string GetCert_GDCA()
        {
            string[] strCerts = COM.GDCA.GDCA_Com.GdcaReadSignCert(COM.GDCA.GDCA_Com.CERT);
            string rightCert = "";
            for (int i = 0; i < strCerts.Length; i++)
            {
                if (strCerts[i] != null)
                {
                    bool isEncryptCert = JudgeCert.isEncryptCert(strCerts[i].Trim());
                    if (isEncryptCert)
                    {
                        // The stored value starts from the untrimmed entry; only CR, LF and the
                        // two armor lines are removed, so other whitespace stays.
                        rightCert = strCerts[i];
                        rightCert = rightCert.Replace("\r", "");
                        rightCert = rightCert.Replace("\n", "");
                        rightCert = rightCert.Replace("-----BEGIN CERTIFICATE-----", "");
                        rightCert = rightCert.Replace("-----END CERTIFICATE-----", "");

                    }
                }
            }
            return rightCert;
        }

        public static string GetLicUpdate_GDCA()
        {
            //证书
            string certbody = GetCert_GDCA();
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "GDCA-----\ncertbody：" + certbody + "！\n");
            // Element 0 is taken as the signature and element 1 as the plain data, so the returned
            // array needs at least two elements or an IndexOutOfRangeException is thrown.
            string[] codeData = COM.GDCA.GDCA_Com.GdcaGetBLCode_SignatureData();
            string SignData_Lic_GDCA = codeData[0];
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SignData_Lic_GDCA：" + SignData_Lic_GDCA + "！\n");

            // Null and empty signatures are passed to the service unchanged; only a non-empty one
            // is trimmed of trailing NULs.
            if (SignData_Lic_GDCA != null && SignData_Lic_GDCA != "")
            {
                SignData_Lic_GDCA = SignData_Lic_GDCA.TrimEnd('\0');
            }
            string NatureData_Lic_GDCA = codeData[1];

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NatureData_Lic_GDCA：" + NatureData_Lic_GDCA + "！\n");

            return LicCodeUpdate("GDCA", "Lic", certbody, SignData_Lic_GDCA, NatureData_Lic_GDCA);

        }

        /// <summary>
        /// Download variant: the signature is "" by construction, so the trim branch below never
        /// runs and both data fields go out empty.
        /// </summary>
        public static string DownloadLic_GDCA()
        {
            //证书
            string certbody = GetCert_GDCA();
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "GDCA-----\ncertbody：" + certbody + "！\n");
            string SignData_Lic_GDCA = "";
            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "SignData_Lic_GDCA：" + SignData_Lic_GDCA + "！\n");

            if (SignData_Lic_GDCA != null && SignData_Lic_GDCA != "")
            {
                SignData_Lic_GDCA = SignData_Lic_GDCA.TrimEnd('\0');
            }
            string NatureData_Lic_GDCA = "";

            LogHelper.WriteLog(typeof(LicAndCopyUpdate), "NatureData_Lic_GDCA：" + NatureData_Lic_GDCA + "！\n");

            return LicCodeUpdate("GDCA", "Lic", certbody, SignData_Lic_GDCA, NatureData_Lic_GDCA);

        }

        /// <summary>
        /// Copy counterpart of GetLicUpdate_GDCA using the CC code data; here only null skips the
        /// trim, so an empty signature is trimmed harmlessly.
        /// </summary>
        public static string GetCopyUpdate_GDCA()
        {
            //证书
            string certbody = GetCert_GDCA();

            string[] codeData = COM.GDCA.GDCA_Com.GdcaGetCCCode_SignatureData();
            string SignData_Code_GDCA = codeData[0];


            if (SignData_Code_GDCA != null)
            {
                SignData_Code_GDCA = SignData_Code_GDCA.TrimEnd('\0');
            }
            string NatureData_Code_GDCA = codeData[1];

            return LicCodeUpdate("GDCA", "Code", certbody, SignData_Code_GDCA, NatureData_Code_GDCA);
        }

        /// <summary>
        /// Saves the envelope to the licence .dat file, stores the given password in the shared
        /// field, opens the envelope for the CERT slot and records the result in PWResult before
        /// returning it.
        /// </summary>
        public static int SetLic_GDCAWithPassword(string SignEnvelop_Lic, string inPassword)
        {
            #region 写入到路径文件定义的“数字信封.dat”
            //find数字信封的dat文件
            string filePath = CommonClass.ComClass.GetPath("\\EnvelopeData\\" + "营业执照数字信封.dat");
            // FileMode.Create truncates an existing file, and SetLength(0) empties it again; the
            // StreamWriter writes UTF-8 by default.
            using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {

                System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                //开始写入
                //清空文件中内容
                fs.SetLength(0);
                sw.Write(SignEnvelop_Lic);
                // Closing the writer flushes its buffer into the file; the using block only
                // disposes the FileStream, so without this the text could stay buffered and be
                // lost.
                sw.Close();
            }
            //读取sign数字信封进行解密
            #endregion

            //iret初始为-1
            int iret = -1;
            // The password is stored before the open and kept even if the open fails; PWResult
            // then holds that failure code.
            LicAndCopyUpdate.password = inPassword;
            iret = COM.GDCA.GDCA_Com.GdcaOpenEnvelopeCode(COM.GDCA.GDCA_Com.CERT,
                SignEnvelop_Lic);
            LicAndCopyUpdate.PWResult = iret;
            return iret;
        }

        /// <summary>
        /// Opens only when isNeedPassWord is true and the PIN dialog returns OK; otherwise nothing
        /// is opened and -1 is returned.
        /// </summary>
        public static int SetLic_GDCA(string SignEnvelop_Lic, bool isNeedPassWord)
        {
            #region 写入到路径文件定义的“数字信封.dat”
            //find数字信封的dat文件
            string filePath = CommonClass.ComClass.GetPath("\\EnvelopeData\\" + "营业执照数字信封.dat");
            using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {

                System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                //开始写入
                //清空文件中内容
                fs.SetLength(0);
                sw.Write(SignEnvelop_Lic);
                sw.Close();
            }
            //读取sign数字信封进行解密
            #endregion

            //iret初始为-1

            int iret = -1;
            if (isNeedPassWord)
            {
                VerifyPin verifyPin = new COM.GDCA.VerifyPin();
                if (DialogResult.OK == verifyPin.ShowDialog())
                {
                    // The shared password changes only on OK, so a cancelled dialog leaves any
                    // earlier value in place.
                    LicAndCopyUpdate.password = verifyPin.passwordString;
                    iret = COM.GDCA.GDCA_Com.GdcaOpenEnvelopeCode(COM.GDCA.GDCA_Com.CERT,
                        SignEnvelop_Lic);
                }
            }
            // PWResult is overwritten on every call, including with -1 when no open happened,
            // which makes the next SetCopy_GDCA show the PIN dialog.
            LicAndCopyUpdate.PWResult = iret;
            return iret;
        }

        /// <summary>
        /// Writes the envelope to its own .dat file, then opens it for the ORGE slot, trying the
        /// stored password first and the PIN dialog second.
        /// </summary>
        public static int SetCopy_GDCA(string SignEnvelop_Copy, bool isNeedPassWord)
        {
            #region 写入到路径文件定义的“数字信封.dat”
            //find数字信封的dat文件
            string filePath = CommonClass.ComClass.GetPath("\\EnvelopeData\\" + "机构代码证数字信封.dat");
            using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {

                System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                //开始写入
                //清空文件中内容
                fs.SetLength(0);
                sw.Write(SignEnvelop_Copy);
                sw.Close();
            }
            //读取sign数字信封进行解密
            #endregion

            //iret初始为-1

            int iret = -1;

            // Any value other than -1 triggers the stored-password attempt, including nonzero
            // failure codes from the licence open; e.g. PWResult = 0 leads straight to the login
            // below.
            if (LicAndCopyUpdate.PWResult != -1)
            {
                int loginResult = 0;
                uint retryCount = 0;
                byte[] pwdarray = Encoding.Default.GetBytes(LicAndCopyUpdate.password);

                // Logs in to the key with the stored password bytes in the Default encoding. The
                // envelope is opened only when the login returns 0; any other code means the
                // stored password no longer logs in, so PWResult is reset and the PIN is asked for
                // below.
                loginResult = MyRegGdcaCertificates.GdcaLogin(COM.GDCA.GDCA_Com.CERT, pwdarray, (uint)pwdarray.Length, ref retryCount);
                if (loginResult == 0)
                {
                    iret = COM.GDCA.GDCA_Com.GdcaOpenEnvelopeCode(COM.GDCA.GDCA_Com.ORGE,
                        SignEnvelop_Copy);
                }
                else
                {
                    LicAndCopyUpdate.PWResult = -1;
                }
            }
            // This is a separate if, not an else: it is read after the block above, which sets
            // PWResult to -1 when the stored password fails, so the dialog then runs as well.
            if (LicAndCopyUpdate.PWResult == -1)
            {

                // When OK is pressed the new PIN is stored in the shared field; on cancel iret
                // stays -1.
                VerifyPin verifyPin = new COM.GDCA.VerifyPin();
                if (DialogResult.OK == verifyPin.ShowDialog())
                {
                    // This branch does not update PWResult, so it stays -1 after the dialog
                    // whatever the open returns.
                    LicAndCopyUpdate.password = verifyPin.passwordString;
                    iret = COM.GDCA.GDCA_Com.GdcaOpenEnvelopeCode(COM.GDCA.GDCA_Com.ORGE,
                        SignEnvelop_Copy);
                }
            }

            // -1 when no open was attempted, otherwise the result of GdcaOpenEnvelopeCode from
            // whichever branch ran.
            return iret;
        }
        #endregion

        /// <summary>
        /// Builds the request from app settings credentials, the CA type and the three data
        /// strings, then routes by the exact, case-sensitive LicOrCode. Any other value makes no
        /// call and returns "". Any exception is logged and turned into null; only the "NETCA" type
        /// also shows a message box.
        /// </summary>
        private static string LicCodeUpdate(string odctype, string LicOrCode, string certbody, string SignData, string NatureData)
        {
            try
            {

                string result = "";
                ValviRa.Windows.MainForm.NORVOBEXServiceReference.UserInfo userInfoEntity = new NORVOBEXServiceReference.UserInfo();

                // ConfigurationManager.AppSettings returns null for a missing key, so an absent
                // entry sends null credentials rather than failing here.
                userInfoEntity.UserName = System.Configuration.ConfigurationManager.AppSettings[COM.LicAndCopyUpdate_COM.UserNameKey];
                userInfoEntity.Password = System.Configuration.ConfigurationManager.AppSettings[COM.LicAndCopyUpdate_COM.PasswordKey];

                userInfoEntity.CALX = odctype;//CA类型


                ValviRa.Windows.MainForm.NORVOBEXServiceReference.DataCert myDataCert = new NORVOBEXServiceReference.DataCert();
                myDataCert.EncrytCert = certbody;//证书
                myDataCert.SignData = SignData;
                myDataCert.NatureData = NatureData;

                // result starts as "", which is what callers get when LicOrCode is neither "Lic"
                // nor "Code".
                if (LicOrCode == "Lic")
                {
                    result = norvobexService.UpdateGSXX(userInfoEntity, myDataCert);
                }
                else if (LicOrCode == "Code")
                {
                    result = norvobexService.UpdateJGDM(userInfoEntity, myDataCert);

                }
                LogHelper.WriteLog(typeof(NORVOBEXUpdate.UpdateShow), "调用webserives成功：" + result);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(NORVOBEXUpdate.UpdateShow), "调用webserives失败：" + ex.Message);
                // Only NETCA callers get a visible error; the other types see only the null return
                // and the log line.
                if (odctype == "NETCA")
                {
                    System.Windows.Forms.MessageBox.Show("调用webserives失败：" + ex.Message, "证照更新失败"
                        , MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return null;
            }

        }

        /// <summary>
        /// Builds the same request as LicCodeUpdate's "Lic" path but without try/catch, so service
        /// exceptions propagate to the caller.
        /// </summary>
        private static string LicUpdate(string odctype, string certbody, string SignData, string NatureData)
        {
            ValviRa.Windows.MainForm.NORVOBEXServiceReference.UserInfo userInfoEntity = new NORVOBEXServiceReference.UserInfo();

            userInfoEntity.UserName = System.Configuration.ConfigurationManager.AppSettings[COM.LicAndCopyUpdate_COM.UserNameKey];
            userInfoEntity.Password = System.Configuration.ConfigurationManager.AppSettings[COM.LicAndCopyUpdate_COM.PasswordKey];

            userInfoEntity.CALX = odctype;//CA类型


            ValviRa.Windows.MainForm.NORVOBEXServiceReference.DataCert myDataCert = new NORVOBEXServiceReference.DataCert();
            myDataCert.EncrytCert = certbody;//证书
            myDataCert.SignData = SignData;
            myDataCert.NatureData = NatureData;

            return norvobexService.UpdateGSXX(userInfoEntity, myDataCert);
        }
        /// <summary>
        /// Same as LicUpdate but calls UpdateJGDM, matching LicCodeUpdate's "Code" path, again
        /// without exception handling.
        /// </summary>
        private static string CopyUpdate(string odctype, string certbody, string SignData, string NatureData)
        {
            ValviRa.Windows.MainForm.NORVOBEXServiceReference.UserInfo userInfoEntity = new NORVOBEXServiceReference.UserInfo();

            userInfoEntity.UserName = System.Configuration.ConfigurationManager.AppSettings[COM.LicAndCopyUpdate_COM.UserNameKey];
            userInfoEntity.Password = System.Configuration.ConfigurationManager.AppSettings[COM.LicAndCopyUpdate_COM.PasswordKey];

            userInfoEntity.CALX = odctype;//CA类型


            ValviRa.Windows.MainForm.NORVOBEXServiceReference.DataCert myDataCert = new NORVOBEXServiceReference.DataCert();
            myDataCert.EncrytCert = certbody;//证书
            myDataCert.SignData = SignData;
            myDataCert.NatureData = NatureData;

            return norvobexService.UpdateJGDM(userInfoEntity, myDataCert);
        }

        /// <summary>
        /// This state is shared across calls: it is set by the GDCA licence opens and read by
        /// SetCopy_GDCA, which resets PWResult when the stored password no longer logs in. It
        /// persists for the life of the process.
        /// </summary>
        public static string password = null;
        /// <summary>
        /// -1 is the value that makes SetCopy_GDCA show the PIN dialog; any other value makes it
        /// try the stored password first.
        /// </summary>
        public static int PWResult = -1;
    }
}
