/*
 * Gets license and code updates from a web service and writes the returned envelopes back through
 * each of three key families' libraries: NETCA, SZCA and GDCA. Each GetLicUpdate_* and
 * GetCopyUpdate_* method reads the key's encryption certificate through its GetCert_* helper and
 * collects sign data and nature data from that family's library. It then hands all three to
 * LicCodeUpdate, which calls UpdateGSXX for "Lic" or UpdateJGDM for "Code" and returns the
 * service's string, or null after a failure. Each SetLic_* and SetCopy_* method passes such an
 * envelope to the family's write routine and returns that routine's int status. The GDCA pair
 * shares the static password, so a PIN entered in SetLic_GDCA is reused by a later SetCopy_GDCA
 * and is asked for only once.
 */
using ValviRa.Windows.COM.GDCA;
using ValviRa.Windows.COM.NETCA;
using ValviRa.Windows.COM.SZCA;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.CommonClass.JudgeEncryptCert;
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;

namespace ValviRa.Windows.COM
{
    public class LicAndCopyUpdate_COM
    {
        #region 服务
        /// <summary>
        /// A single proxy instance, created when the class is first used, serves every service call
        /// in this class.
        /// </summary>
        private static WebReference.Service norvobexService = new ValviRa.Windows.COM.WebReference.Service();

        /// <summary>程序配置 appSettings 中调用服务的账号、密码的键</summary>
        public const string UserNameKey = "NORVOBEXServiceUserName";
        public const string PasswordKey = "NORVOBEXServicePassword";
        #endregion

        /// <summary>
        /// SetLic_GDCA fills this from its PIN dialog and SetCopy_GDCA logs in with it. While it is
        /// null, SetCopy_GDCA asks for the PIN itself when one is needed.
        /// </summary>
        public static string password = null;

        /// <summary>
        /// Walks the NETCA certificates offered for update and keeps the last non-null one that
        /// JudgeCert.isEncryptCert accepts, so a later match replaces an earlier one; with entries
        /// {sign, null, encrypt} it returns the encrypt entry. When none qualifies it returns an
        /// empty string, which callers still send to the service as the certificate body.
        /// </summary>
        private static string GetCert_NETCA()
        {
            string[] certs = GetNetcaCerts.GetCertsForUpdate(GetNetcaCerts.checkNetCA());
            string EncryptCert = "";
            for (int i = 0; i < certs.Length; i++)
            {
                if (certs[i] != null)
                {
                    bool isEncryptCert = JudgeCert.isEncryptCert(certs[i]);
                    if (isEncryptCert)
                    {
                        EncryptCert = certs[i];
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            return EncryptCert;
        }
        public static string GetLicUpdate_NETCA()
        {
            string EncryptCert = GetCert_NETCA();
            // Trailing '\0' characters are cut from the sign data before it is sent; NETCA passes
            // no nature data, so the service gets null there.
            string SignData = GetNetcaCerts.getBusinessLicSignData("").TrimEnd('\0');
            string NatureData = null;
            return LicCodeUpdate("NETCA", "Lic", EncryptCert, SignData, NatureData);
        }
        public static string GetCopyUpdate_NETCA()
        {
            string EncryptCert = GetCert_NETCA();
            string SignData = GetNetcaCerts.getCodeCardSignData("").TrimEnd('\0');
            string NatureData = null;
            return LicCodeUpdate("NETCA", "Code", EncryptCert, SignData, NatureData);
        }
        /// <summary>
        /// Passes isInputPin on as needVerifyPin, and the PIN dialog appears only when it is true
        /// and no PIN is cached. Returns 1 when the key accepted the write and 0 when the key could
        /// not be connected or written; decoding, device and PIN failures arrive as exceptions, not
        /// as a status.
        /// </summary>
        public static int SetLic_NETCA(string SignEnvelop_Lic, bool isInputPin)
        {
            return NETCA.EnvelopeDecrypt.EnvelopOpeator.WriteBussinessCodeFromEnvelop(SignEnvelop_Lic, isInputPin);
        }
        /// <summary>
        /// Same path as SetLic_NETCA, but through WriteOrgeCodeFromEnvelop, which writes with a
        /// different code-card file version.
        /// </summary>
        public static int SetCopy_NETCA(string SignEnvelop_Copy, bool isInputPin)
        {
            return NETCA.EnvelopeDecrypt.EnvelopOpeator.WriteOrgeCodeFromEnvelop(SignEnvelop_Copy, isInputPin);
        }

        /// <summary>
        /// Returns the SZCA encryption certificate only when JudgeCert confirms it, otherwise an
        /// empty string.
        /// </summary>
        private static string GetCert_SZCA()
        {
            string encryptCert = SZCA_Com.GetCertData(SZCA_Com.CertType.EncryptCert);
            bool isEncryptCert = JudgeCert.isEncryptCert(encryptCert);
            string SZCert = "";
            if (isEncryptCert)
            {
                SZCert = encryptCert;
            }
            return SZCert;
        }
        /// <summary>
        /// The same code is sent twice: as sign data after SZCA_Com.EnvelopEncrypt and as nature
        /// data after SZCA_Com.Base64Encode.
        /// </summary>
        public static string GetLicUpdate_SZCA()
        {
            string EncryptCert = GetCert_SZCA();
            string BLCode = SZCA_Com.GetBLCode();
            string signBLCode = SZCA_Com.EnvelopEncrypt(BLCode);
            string certnatureBLCode = SZCA_Com.Base64Encode(BLCode);
            return LicCodeUpdate("SZCA", "Lic", EncryptCert, signBLCode, certnatureBLCode);
        }
        public static string GetCopyUpdate_SZCA()
        {
            string EncryptCert = GetCert_SZCA();
            string CCCode = SZCA_Com.GetCCCode();
            string signCCCode = SZCA_Com.EnvelopEncrypt(CCCode);
            string certnatureCCCode = SZCA_Com.Base64Encode(CCCode);
            return LicCodeUpdate("SZCA", "Code", EncryptCert, signCCCode, certnatureCCCode);
        }
        /// <summary>
        /// Reverses the get path: the envelope is opened with EnvelopDecrypt, the result is
        /// Base64-decoded and stored with SetBLCode, and SetBLCode's status is returned.
        /// </summary>
        public static int SetLic_SZCA(string SignEnvelop_Lic)
        {
            string decBLCode = SZCA_Com.EnvelopDecrypt(SignEnvelop_Lic);
            string certnatureBLCode = SZCA_Com.Base64Decode(decBLCode);
            return SZCA_Com.SetBLCode(certnatureBLCode);
        }
        public static int SetCopy_SZCA(string SignEnvelop_Copy)
        {
            string decCCCode = SZCA_Com.EnvelopDecrypt(SignEnvelop_Copy);
            string certnatureCCCode = SZCA_Com.Base64Decode(decCCCode);
            return SZCA_Com.SetCCCode(certnatureCCCode);
        }

        /// <summary>
        /// Keeps the last non-null certificate from GdcaReadSignCert(2) that passes the encryption
        /// check, then strips CR, LF and the PEM BEGIN/END lines so only the Base64 body is sent.
        /// For example, "-----BEGIN CERTIFICATE-----\r\nMIIB...\r\n-----END CERTIFICATE-----"
        /// becomes "MIIB...". The check runs on the trimmed text, but the untrimmed text is the one
        /// stored. Returns an empty string when nothing matches.
        /// </summary>
        private static string GetCert_GDCA()
        {
            string[] certs = GDCA_Com.GdcaReadSignCert(2);
            string EncryptCert = "";
            for (int i = 0; i < certs.Length; i++)
            {
                if (certs[i] != null)
                {
                    bool isEncryptCert = JudgeCert.isEncryptCert(certs[i].Trim());
                    if (isEncryptCert)
                    {
                        EncryptCert = certs[i];
                        EncryptCert = EncryptCert.Replace("\r", "");
                        EncryptCert = EncryptCert.Replace("\n", "");
                        EncryptCert = EncryptCert.Replace("-----BEGIN CERTIFICATE-----", "");
                        EncryptCert = EncryptCert.Replace("-----END CERTIFICATE-----", "");
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            return EncryptCert;
        }
        public static string GetLicUpdate_GDCA()
        {
            string EncryptCert = GetCert_GDCA();
            // Index 0 is used as sign data, with trailing '\0' cut, and index 1 as nature data, so
            // the array must hold at least two entries.
            string[] codeData = GDCA_Com.GdcaGetBLCode_SignatureData();
            string SignData = codeData[0].TrimEnd('\0');
            string NatureData = codeData[1];
            return LicCodeUpdate("GDCA", "Lic", EncryptCert, SignData, NatureData);
        }
        public static string GetCopyUpdate_GDCA()
        {
            string EncryptCert = GetCert_GDCA();
            string[] codeData = GDCA_Com.GdcaGetCCCode_SignatureData();
            string SignData = codeData[0].TrimEnd('\0');
            string NatureData = codeData[1];
            return LicCodeUpdate("GDCA", "Code", EncryptCert, SignData, NatureData);
        }
        public static int SetLic_GDCA(string SignEnvelop_Lic, bool isNeedPassWord)
        {

            // The envelope is also saved to a file; FileMode.Create truncates any existing file,
            // and the StreamWriter writes in its default UTF-8 encoding.
            string filePath = ComClass.GetPath(@"\EnvelopeData\营业执照数字信封.dat");
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs);
                fs.SetLength(0);
                sw.Write(SignEnvelop_Lic);

                // Closing the writer flushes its buffer into the file before the stream is
                // disposed; without it the buffered text could be lost.
                sw.Close();
            }
            // This stays -1 when the dialog is cancelled, and then nothing is written to the key.
            // When no PIN is needed, the envelope is opened on the key as it is logged in.
            int iret = -1;
            if (isNeedPassWord)
            {
                GDCA.VerifyPin verifyPin = new GDCA.VerifyPin();
                if (DialogResult.OK == verifyPin.ShowDialog())
                {
                    // The PIN is only stored in password here for SetCopy_GDCA;
                    // GdcaOpenEnvelopeCode itself is given just the code type and the envelope.
                    password = verifyPin.passwordString;
                    // The code type here is CERT, while SetCopy_GDCA passes ORGE.
                    iret = GDCA_Com.GdcaOpenEnvelopeCode(GDCA_Com.CERT, SignEnvelop_Lic);
                }
            }
            else
            {
                iret = GDCA_Com.GdcaOpenEnvelopeCode(GDCA_Com.CERT, SignEnvelop_Lic);
            }

            return iret;
        }
        /// <summary>
        /// Saves the envelope to its own file as SetLic_GDCA does, then logs in and opens the
        /// envelope with the ORGE code type. A PIN left in password by an earlier call is reused
        /// even when isNeedPassWord is false, and a PIN entered here also stays cached for later
        /// calls.
        /// </summary>
        public static int SetCopy_GDCA(string SignEnvelop_Copy, bool isNeedPassWord)
        {

            string filePath = ComClass.GetPath(@"\EnvelopeData\机构代码证数字信封.dat");
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                StreamWriter sw = new StreamWriter(fs);
                fs.SetLength(0);
                sw.Write(SignEnvelop_Copy);

                sw.Close();
            }
            int loginResult = 0;

            uint retryCount = 0;
            // Without a PIN cached by SetLic_GDCA, the PIN dialog is shown when a PIN is needed; a
            // cancelled dialog writes nothing.
            if (password == null && isNeedPassWord)
            {
                GDCA.VerifyPin verifyPin = new GDCA.VerifyPin();
                if (DialogResult.OK != verifyPin.ShowDialog())
                {
                    return -1;
                }
                password = verifyPin.passwordString;
            }
            // The key is logged in with the PIN when there is one; with no PIN needed, the key is
            // used as it is logged in. Encoding.Default means non-ASCII PINs depend on the system
            // code page.
            if (password != null)
            {
                byte[] pwd = System.Text.Encoding.Default.GetBytes(password);
                loginResult = COM.GDCA.MyRegGdcaCertificates.GdcaLogin(GDCA_Com.CERT, pwd, (uint)pwd.Length, ref retryCount);
            }
            int iret = -1;
            // The envelope is opened only when the login, if made, returned 0. Any other result
            // returns -1.
            if (loginResult == 0)
            {
                iret = GDCA_Com.GdcaOpenEnvelopeCode(GDCA_Com.ORGE, SignEnvelop_Copy);
            }
            return iret;
        }

        /// <summary>
        /// 营业执照和机构代码证覆盖
        /// </summary>
        /// <param name="odctype"></param>
        /// <param name="LicOrCode"></param>
        /// <param name="certbody"></param>
        /// <param name="SignData"></param>
        /// <param name="NatureData"></param>
        /// <returns></returns>      
        private static string LicCodeUpdate(string odctype, string LicOrCode, string certbody, string SignData, string NatureData)
        {
            // Any exception is logged, shows a message and returns null, so callers must treat
            // null as a failed service call.
            try
            {
                string result = "";
                WebReference.UserInfo user = new WebReference.UserInfo();
                // Credentials are read from appSettings on every call; a missing key yields null,
                // which is sent as the user name or password.
                user.UserName = ConfigurationManager.AppSettings[UserNameKey];
                user.Password = ConfigurationManager.AppSettings[PasswordKey];
                user.CALX = odctype;

                WebReference.DataCert dataCert = new WebReference.DataCert();
                dataCert.EncrytCert = certbody;
                dataCert.SignData = SignData;
                dataCert.NatureData = NatureData;
                // Any LicOrCode other than "Lic" or "Code" calls nothing and returns the empty
                // string, which differs from the null of a failed call.
                if (LicOrCode == "Lic")
                {
                    result = norvobexService.UpdateGSXX(user, dataCert);
                }
                else if (LicOrCode == "Code")
                {
                    result = norvobexService.UpdateJGDM(user, dataCert);
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(LicAndCopyUpdate_COM), ex);
                MessageBox.Show("远程服务链接失败，请查看网络是否连接！", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }
        }

        /// <summary>
        /// 营业执照覆盖
        /// </summary>
        /// <param name="odctype"></param>
        /// <param name="certbody"></param>
        /// <param name="SignData"></param>
        /// <param name="NatureData"></param>
        /// <returns></returns>
        private static string LicUpdate(string odctype, string certbody, string SignData, string NatureData)
        {
            // Builds the same request as the "Lic" branch of LicCodeUpdate, but service exceptions
            // reach the caller instead of being logged and turned into null.
            WebReference.UserInfo user = new WebReference.UserInfo();
            user.UserName = ConfigurationManager.AppSettings[UserNameKey];
            user.Password = ConfigurationManager.AppSettings[PasswordKey];
            user.CALX = odctype;

            WebReference.DataCert dataCert = new WebReference.DataCert();
            dataCert.EncrytCert = certbody;
            dataCert.SignData = SignData;
            dataCert.NatureData = NatureData;
            return norvobexService.UpdateGSXX(user, dataCert);
        }

        /// <summary>
        /// 机构代码证覆盖
        /// </summary>
        /// <param name="odctype"></param>
        /// <param name="certbody"></param>
        /// <param name="SignData"></param>
        /// <param name="NatureData"></param>
        /// <returns></returns>
        private static string CopyUpdate(string odctype, string certbody, string SignData, string NatureData)
        {
            // Mirrors LicUpdate for UpdateJGDM; exceptions from the service are likewise not
            // caught here.
            WebReference.UserInfo user = new WebReference.UserInfo();
            user.UserName = ConfigurationManager.AppSettings[UserNameKey];
            user.Password = ConfigurationManager.AppSettings[PasswordKey];
            user.CALX = odctype;

            WebReference.DataCert dataCert = new WebReference.DataCert();
            dataCert.EncrytCert = certbody;
            dataCert.SignData = SignData;
            dataCert.NatureData = NatureData;
            return norvobexService.UpdateJGDM(user, dataCert);
        }
    }
}
