/*
 * Turns the functions of the native gdca_RegGdcaCertificates.dll, declared in
 * MyRegGdcaCertificates, into strings, string arrays and int or bool results, treating a native
 * return of 0 as success throughout. Variable-length data is fetched in two calls: the first
 * passes null buffers so the DLL reports the lengths, then buffers are allocated and the same call
 * is repeated to fill them. The certificate readers first rerun RegGdcaCertificates.
 * GdcaReadSignCert writes both certificates to .cer files in the working directory, which
 * GetCertInfor and GetCertIntPtr later load by relative path, so those two depend on it having run
 * first. CERT and ORGE pick licence data or organization-code data, and CERT also serves as the
 * login type for the PIN functions.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ValviRa.Windows.CommonClass;

namespace ValviRa.Windows.COM.GDCA
{
    public class GDCA_Com
    {
        /// <summary>营业执照（代码类型、登录类型）</summary>
        public const uint CERT = 2;
        /// <summary>组织机构代码证（代码类型）</summary>
        public const uint ORGE = 1;

        /// <summary>
        /// 获取广东CA证书登录状态
        /// </summary>
        public static int GdcaGetLoginStatus()
        {
            // Both results share one int: a call that returns 0 and sets status to 1 yields 1,
            // while a call that returns -3 yields -3 whatever status holds. A nonzero status and a
            // failure code of the same value therefore look alike.
            int ret = 0;
            int status = 0;
            // A failed call passes back its return code; otherwise the status filled by the DLL
            // is returned.
            ret = MyRegGdcaCertificates.GdcaLoginStatus(CERT, ref status);
            return ret == 0 ? status : ret;
        }
        /// <summary>
        /// 广东CA证书检测
        /// </summary>
        public static int GdcaCheck() 
        {
            int status=0;
            try
            {
                // The native return code is ignored and only status is returned; if the call
                // throws, for example a DllNotFoundException when the DLL cannot be loaded, status
                // keeps its initial 0.
                MyRegGdcaCertificates.GdcaCheck(ref status);
            }
            catch (Exception err)
            {
                string errorNo = err.Message;
            }
            return status;
        }
        /// <summary>
        /// 导入广东CA证书
        /// </summary>
        public static int RegGdca()
        {
            // Returns the DLL's code unchanged; the certificate readers rerun this same call
            // before reading and proceed only on 0.
            return MyRegGdcaCertificates.RegGdcaCertificates();
        }
        /// <summary>
        /// 删除广东CA证书
        /// </summary>
        public static int UnRegGdca()
        {
            return MyRegGdcaCertificates.UnRegGdcaCertificates();
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="strOldPin"> 原口令</param>
        /// <param name="strNewPin"> 新口令</param>
        public static int ModifyPIN(string strOldPin, string strNewPin)
        {
            uint retryNum = 0;
            // Encoding.Default turns the PINs into bytes of the system ANSI code page on .NET
            // Framework, and the lengths passed are byte counts, so an ASCII PIN of 6 characters
            // is sent as 6 bytes. A null PIN throws ArgumentNullException here, outside any try
            // block.
            byte[] oldPin = System.Text.Encoding.Default.GetBytes(strOldPin);
            byte[] newPin = System.Text.Encoding.Default.GetBytes(strNewPin);
            // The retry count the DLL writes into retryNum is discarded; OldPinRetryNum is the
            // call that returns it.
            return MyRegGdcaCertificates.GdcaChangePIN(CERT, oldPin, (uint)oldPin.Length, newPin, (uint)newPin.Length, ref retryNum);
        }
        /// <summary>
        /// 获取口令剩余错误尝试次数
        /// </summary>
        public static uint OldPinRetryNum(string strOldPin, string strNewPin)
        {
            uint retryNum = 0;
            byte[] oldPin = System.Text.Encoding.Default.GetBytes(strOldPin);
            // The count is read by logging in with the old PIN, so the PIN is never changed; a
            // wrong PIN uses up a retry as any login does.
            MyRegGdcaCertificates.GdcaLogin(CERT, oldPin, (uint)oldPin.Length, ref retryNum);
            // The count is returned whatever GdcaLogin returns, so it does not show whether the
            // PIN was accepted.
            return retryNum;
        }
        /// <summary>
        /// 获取营业执照加密数据
        /// </summary>
        public static string GdcaGetBLCode()
        {
            string code = null;
            int ret = 0;
            uint dataLen = 0;
            uint signatureLen = 0;
            try
            {
                // The first call passes null buffers so only dataLen and signatureLen are set; the
                // second call rewrites them with the lengths actually filled, and those bound the
                // decoding below.
                ret = MyRegGdcaCertificates.GdcaGetCode(CERT, null, ref dataLen, null, ref signatureLen);
                if (ret == 0)
                {
                    // Each buffer gets 8 spare bytes beyond the reported length: a dataLen of 100
                    // gives a 108-byte array.
                    byte[] data = new byte[(int)(dataLen + 8)];
                    byte[] signature = new byte[(int)(signatureLen + 8)];
                    ret = MyRegGdcaCertificates.GdcaGetCode(CERT, data, ref dataLen, signature, ref signatureLen);
                    if (0 == ret)
                    {
                        // Only the dataLen bytes returned are decoded; NULs inside them become
                        // spaces.
                        code = Encoding.Default.GetString(data, 0, (int)dataLen);
                        code = code.Replace("\0", " ");
                    }
                }
            }
            catch (Exception err)
            {
                // Any exception gives null, the same result as a nonzero native return.
                code = null;
            }
            return code;
        }
        /// <summary>
        /// 获取营业执照加密数据和签名
        /// </summary>
        public static string[] GdcaGetBLCode_SignatureData()
        {
            // The array is allocated up front, so a nonzero native return gives a two-element
            // array of nulls, while only an exception gives null for the whole array.
            string[] retArr = new string[2];
            string signData = null;
            string natureData = null;
            int ret = 0;
            uint dataLen = 0;
            uint signatureLen = 0;
            try
            {
                ret = MyRegGdcaCertificates.GdcaGetCode(CERT, null, ref dataLen, null, ref signatureLen);
                if (ret == 0)
                {
                    byte[] data = new byte[(int)(dataLen + 8)];
                    byte[] signature = new byte[(int)(signatureLen + 8)];
                    ret = MyRegGdcaCertificates.GdcaGetCode(CERT, data, ref dataLen, signature, ref signatureLen);
                    if (0 == ret)
                    {
                        // Index 0 holds the signatureLen bytes of the signature decoded as text.
                        // Index 1 holds the Base64 of the data bytes.
                        signData = Encoding.Default.GetString(signature, 0, (int)signatureLen);
                        // Only the first dataLen bytes of the copy are rewritten: byte 0x01
                        // becomes a space (0x20) and 0x10 a line feed (0x0A). Data bytes 41 01 42
                        // 10 thus become A, space, B, line feed before the Base64 step.
                        byte[] byteData = new byte[(int)(dataLen + 8)];
                        Array.Copy(data, byteData, (int)dataLen);
                        for (int i = 0; i < dataLen; i++)
                        {
                            if (0x01 == byteData[i])
                            {
                                byteData[i] = 0x20;
                            }
                            else if (0x10 == byteData[i])
                            {
                                byteData[i] = 0x0A;
                            }
                        }
                        // byteData.Length - 8 equals dataLen, so the 8 spare bytes are left out of
                        // the Base64.
                        natureData = Convert.ToBase64String(byteData, 0, byteData.Length - 8);
                        retArr[0] = signData;
                        retArr[1] = natureData;
                    }
                }
            }
            catch (Exception err)
            {
                retArr = null;
            }
            return retArr;
        }
        /// <summary>
        /// 获取加密数据
        /// </summary>
        public static string GdcaGetCCCode()
        {
            string code=null;
            int ret = 0;
            uint dataLen = 0;
            uint signatureLen = 0;
            try
            {
                // The CC data is read with ORGE here, while the business licence methods use
                // CERT.
                ret = MyRegGdcaCertificates.GdcaGetCode(ORGE, null, ref dataLen, null, ref signatureLen);
                if (ret == 0)
                {
                    byte[] data = new byte[(int)(dataLen + 8)];
                    byte[] signature = new byte[(int)(signatureLen + 8)];
                    ret = MyRegGdcaCertificates.GdcaGetCode(ORGE, data, ref dataLen, signature, ref signatureLen);
                    if (0 == ret)
                    {
                        // Same rewrite as in the licence reader, except that 0x01 becomes a colon
                        // (0x3A) instead of a space; 0x10 still becomes a line feed.
                        byte[] byteData = new byte[(int)(dataLen + 8)];
                        Array.Copy(data, byteData, (int)dataLen);
                        for (int i = 0; i < dataLen; i++)
                        {
                            if (0x01 == byteData[i])
                            {
                                byteData[i] = 0x3a;
                            }
                            else if (0x10 == byteData[i])
                            {
                                byteData[i] = 0x0A;
                            }
                        }
                        code = Encoding.Default.GetString(byteData);
                        // If ConvertStringToXml throws, the empty catch leaves code holding the
                        // decoded but unconverted text, and that text is returned; a nonzero
                        // native return gives null.
                        code = StringToXmlClass.ConvertStringToXml(code);
                    }
                }
            }
            catch (Exception)
            {
            }
            return code;
        }
        /// <summary>
        /// 获取加密数据和签名
        /// </summary>
        public static string[] GdcaGetCCCode_SignatureData()
        {
            string[] retArr = new string[2];
            string signData = null;
            string natureData = null;
            int ret = 0;
            uint dataLen = 0;
            uint signatureLen = 0;
            try
            {
                // Mirrors GdcaGetBLCode_SignatureData with ORGE; here 0x01 becomes a space, unlike
                // the colon used by GdcaGetCCCode for the same data.
                ret = MyRegGdcaCertificates.GdcaGetCode(ORGE, null, ref dataLen, null, ref signatureLen);
                if (ret == 0)
                {
                    byte[] data = new byte[(int)(dataLen + 8)];
                    byte[] signature = new byte[(int)(signatureLen + 8)];
                    ret = MyRegGdcaCertificates.GdcaGetCode(ORGE, data, ref dataLen, signature, ref signatureLen);
                    if (0 == ret)
                    {
                        // Index 0 again gets the signature decoded as text and index 1 the Base64
                        // of the rewritten data, as in the licence variant.
                        signData = Encoding.Default.GetString(signature, 0, (int)signatureLen);
                        byte[] byteData = new byte[(int)(dataLen + 8)];
                        Array.Copy(data, byteData, (int)dataLen);
                        for (int i = 0; i < dataLen; i++)
                        {
                            if (0x01 == byteData[i])
                            {
                                byteData[i] = 0x20;
                            }
                            else if (0x10 == byteData[i])
                            {
                                byteData[i] = 0x0A;
                            }
                        }
                        natureData = Convert.ToBase64String(byteData, 0, byteData.Length - 8);
                        retArr[0] = signData;
                        retArr[1] = natureData;
                    }
                }
            }
            catch (Exception err)
            {
                retArr = null;
            }
            return retArr;
        }
        /// <summary>
        /// 读取签名证书和加密证书，各生成一个“.cer”证书文件并返回证书内容
        /// </summary>
        /// <param name="encodeType">编码方式, 0-BASE64编码,1-DER编码</param>
        public static string[] GdcaReadSignCert(uint encodeType)
        {
            string [] retCert = new string[2];
            int ret = 0;
            //重新导入证书，防止证书删除
            ret = MyRegGdcaCertificates.RegGdcaCertificates(); 
            // A nonzero code from the re-registration skips both reads, returning two null
            // entries.
            if (ret == 0)
            {
                uint certDataLen = 0;
                //通过传递参数NULL 来得到证书数据的实际长度
                ret = MyRegGdcaCertificates.GdcaReadCert(1, encodeType, null, ref certDataLen);
                if (ret == 0)
                {
                    // The buffer is fixed at 8192 bytes, the maximum given for a certificate,
                    // while certDataLen from the first call decides how many bytes are decoded and
                    // written.
                    byte[] certData = new byte[8192];
                    ret = MyRegGdcaCertificates.GdcaReadCert(1, encodeType, certData, ref certDataLen);
                    if (0 == ret)
                    {
                        // retCert[0] is set before the file is created, so a failing file write
                        // still returns the certificate text; type 1 fills index 0 and type 2
                        // index 1.
                        try
                        {
                            retCert[0] = Encoding.Default.GetString(certData,0,(int)certDataLen);
                            // The file is relative to the current working directory. It is
                            // replaced and holds only the certDataLen bytes of the certificate.
                            FileStream fs = new FileStream("加密证书.cer", FileMode.Create);
                            fs.Write(certData, 0, (int)certDataLen);
                            fs.Flush();
                            fs.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // certDataLen is reused from the type 1 read. The length query overwrites it before
                // the second buffer is filled.
                ret = MyRegGdcaCertificates.GdcaReadCert(2, encodeType, null, ref certDataLen);
                if (ret == 0)
                {
                    byte[] certData = new byte[8192];
                    ret = MyRegGdcaCertificates.GdcaReadCert(2, encodeType, certData, ref certDataLen);
                    if (0 == ret)
                    {
                        try
                        {
                            retCert[1] = Encoding.Default.GetString(certData,0,(int)certDataLen);
                            FileStream fs = new FileStream("签名证书.cer", FileMode.Create);
                            fs.Write(certData, 0, (int)certDataLen);
                            fs.Flush();
                            fs.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return retCert;
        }
        /// <summary>
        /// 读取广东CA证书
        /// 读指定类型的数字证书，从UKey内部开始读，最大长度为8192字节。
        /// </summary>
        /// <param name="encodeType">编码类型0为base64;1为二进制。</param>
        /// <param name="bSign">1-加密证书，2-签名证书</param>
        public static string GdcaReadCert(uint encodeType,uint bSign)
        {
            string retCert = null;
            int ret = 0;
            //重新导入证书，防止证书删除
            ret = MyRegGdcaCertificates.RegGdcaCertificates();
            if (ret == 0)
            {
                uint certDataLen = 0;
                // bSign is passed as the DLL's certificate type, with the same length query and
                // fixed 8192-byte buffer as GdcaReadSignCert; a failed registration or read
                // returns null, and no file is written here.
                ret = MyRegGdcaCertificates.GdcaReadCert(bSign,encodeType, null, ref certDataLen);
                if (ret == 0)
                {
                    byte[] certData = new byte[8192];
                    ret = MyRegGdcaCertificates.GdcaReadCert(bSign, encodeType, certData, ref certDataLen);
                    if (0 == ret)
                    {
                        try
                        {
                            retCert = Encoding.Default.GetString(certData, 0, (int)certDataLen);
                        }
                        catch (Exception err)
                        {
                        }
                    }
                }
            }
            return retCert;   
        }
        /// <summary>
        /// 返回证书信息
        /// </summary>
        /// <param name="bSign">1-加密证书，2-签名证书</param>
        public static string[] GetCertInfor(int bSign)
        {
            // Indexes 0 to 4 receive issuer, subject, start and end dates, and the type label; the
            // dates keep only the day part and are formatted by ToLongDateString in the current
            // culture.
            string[] certInfo = new string[6];
            X509Certificate x509 = null;
            string strCertType = null;
            string strCertFile = null;
            // No try block surrounds the loads, so a missing or unreadable .cer file lets
            // CreateFromCertFile's exception reach the caller.
            if (bSign == 1)
            {
                strCertFile = AppDomain.CurrentDomain.BaseDirectory + "加密证书.cer";
                // Both certificates are loaded by a relative path, resolved against the working
                // directory where GdcaReadSignCert wrote them.
                x509 = X509Certificate.CreateFromCertFile("加密证书.cer");
                strCertType = "加密证书";
            }
            if (bSign == 2)
            {
                strCertFile = AppDomain.CurrentDomain.BaseDirectory + "签名证书.cer";
                x509 = X509Certificate.CreateFromCertFile("签名证书.cer");
                strCertType = "签名证书";
            }
            X509Certificate2 x509Cert2 = new X509Certificate2(x509);
            certInfo[0] = x509Cert2.Issuer;
            certInfo[1] = x509Cert2.Subject;
            certInfo[2] = x509Cert2.NotBefore.Date.ToLongDateString();
            certInfo[3] = x509Cert2.NotAfter.Date.ToLongDateString();
            certInfo[4] = strCertType;
            return certInfo;
        }
        /// <summary>
        /// GetCertIntPtr 最近返回的句柄所属的证书：保持引用，句柄在下次调用前一直有效
        /// </summary>
        private static X509Certificate handleCert;
        /// <summary>
        /// 获取证书句柄
        /// </summary>
        /// <param name="bSign">1-加密证书，2-签名证书</param>
        public static IntPtr GetCertIntPtr(int bSign)
        {
            X509Certificate x509 = null;
            if (bSign == 1)
            {
                x509 = X509Certificate.CreateFromCertFile("加密证书.cer");
            }
            if (bSign == 2)
            {
                x509 = X509Certificate.CreateFromCertFile("签名证书.cer");
            }
            // A bSign other than 1 or 2 leaves x509 null, so handleCert is cleared and reading
            // Handle throws a NullReferenceException.
            handleCert = x509;
            return x509.Handle;
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        public static int GdcaOpenEnvelopeCode(uint codeType, string codeStr)
        {
            byte[] certData = null;
            uint certLen = 0;
            byte[] EnvelopeData = null;
            uint EnvelopeLen = 0;
            byte[] outData = null;
            uint outDataLen = 0;
            string path = "";
            FileStream fs = null;
            int ret = -1;
            try
            {
                // These certificate bytes go to GdcaUpdateCode along with the opened envelope
                // data.
                string certPath = ValviRa.Windows.CommonClass.ComClass.GetPath("\\Certs\\sz_biaoyuan.cer");
                FileStream certStream = new FileStream(certPath, FileMode.Open, FileAccess.Read);
                certLen = (uint)certStream.Length;
                if (certLen > 0)
                {
                    certData = new byte[certLen];
                    certStream.Read(certData, 0, (int)certLen);
                }
                certStream.Close();

                if (certLen > 0)
                {
                    // The envelope path is built from the application base directory, unlike the
                    // .cer files that the certificate readers use from the working directory.
                    path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                    // codeType ORGE selects the organization-code envelope and CERT the
                    // business-licence envelope. Any other value leaves path as the bare
                    // directory, and opening it throws.
                    if (codeType == ORGE)
                    {
                        path += "EnvelopeData\\机构代码证数字信封.dat";
                    }
                    else if (codeType == CERT)
                    {
                        path += "EnvelopeData\\营业执照数字信封.dat";
                    }
                    fs = new FileStream(path, FileMode.Open);
                    EnvelopeLen = (uint)fs.Length;
                    if (EnvelopeLen > 0)
                    {
                        EnvelopeData = new byte[EnvelopeLen];
                        fs.Read(EnvelopeData, 0, (int)EnvelopeLen);
                    }
                    fs.Close();
                    if (EnvelopeLen > 0)
                    {
                        // The output buffer is twice the envelope size, e.g. 2000 bytes for a
                        // 1000-byte envelope; GdcaOpenEnvelopeCode rewrites outDataLen with the
                        // length it produced, and that length is what GdcaUpdateCode receives.
                        outDataLen = EnvelopeLen * 2;
                        outData = new byte[outDataLen];
                        ret = MyRegGdcaCertificates.GdcaOpenEnvelopeCode(codeType, EnvelopeData, EnvelopeLen, outData, ref outDataLen);
                        if (0 == ret)
                        {
                            // Both branches return ret, so the method yields 0 only when opening
                            // and updating both succeed; otherwise it yields the native code of
                            // the step that failed.
                            ret = MyRegGdcaCertificates.GdcaUpdateCode(codeType, certData, certLen, outData, outDataLen);
                            if (ret == 0)
                            {
                                return ret;
                            }
                            else
                            {
                                return ret;
                            }
                        }
                        else
                        {
                            return ret;
                        }
                    }
                    else
                    {
                        // An empty envelope file returns the initial -1 without calling the DLL.
                        return ret;
                    }
                }
            }
            catch (Exception err)
            {
            }
            // Exceptions are swallowed, so a missing file gives the initial -1, a failure. The
            // same happens when the certificate file is empty.
            return ret;
        }
        /// <summary>
        /// 验证口令
        /// </summary>
        /// <param name="pin">密码</param>
        /// <param name="showError">是否给出错误提示</param>
        public static bool GDCA_verifyPin(string pin, bool showError)
        {
            int status;
            const int GD_VERIFY_FAIL = -5;               //口令校正失败
            const int GD_VERIFY_UKEY_FAIL = unchecked((int)0x00010000);  //校验失败，Ｕｋｅｙ错误
            uint retryNum=0;

            byte[] pinCode = Encoding.Default.GetBytes(pin);
            // Login uses CERT as the login type, the same as ModifyPIN and OldPinRetryNum.
            status = MyRegGdcaCertificates.GdcaLogin(CERT, pinCode, (uint)pinCode.Length, ref retryNum);
            if (status == 0)
            {
                return true;
            }
            else
            {
                // The order of checks decides the message: -2 is tested before the retry count, so
                // it gives the plain message even when retryNum is 0, and a zero retryNum then
                // wins over the -5 and 0x00010000 codes. For example, status -5 with retryNum 3
                // shows the message with 3, while status -5 with retryNum 0 shows the locked
                // message. Every failure returns false.
                if (status == -2)
                {
                    MessageBox.Show("密码错误！", "提示");
                    return false;
                }
                else if (retryNum == 0x00000000)
                {
                    MessageBox.Show("密码错误！已经锁死不能再重试了！！", "提示");
                    return false;
                }
                else if (status == GD_VERIFY_FAIL || status == GD_VERIFY_UKEY_FAIL)
                {
                    string msg = "密码错误！还剩";
                    msg += retryNum.ToString();
                    msg += "次重试机会！！！";
                    MessageBox.Show(msg, "提示");
                    return false;
                }
                else
                {
                    MessageBox.Show("验证密码失败！", "提示");
                    return false;
                }
            }
        }

    }
    /// <summary>
    /// DLL
    /// </summary>
    public class MyRegGdcaCertificates
    {
        /// <summary>
        /// Each function is bound when first called; if the DLL cannot be found, a
        /// DllNotFoundException is thrown at that call, and only the wrappers holding the call in a
        /// try block turn it into a fallback value.
        /// </summary>
        private const string MYDLLNAME = "gdca_RegGdcaCertificates.dll";

        [DllImport(MYDLLNAME)]
        public static extern int RegGdcaCertificates();

        [DllImport(MYDLLNAME)]
        public static extern int UnRegGdcaCertificates();

        [DllImport(MYDLLNAME)]
        public static extern int GdcaCheck(ref int status);

        [DllImport(MYDLLNAME)]
        public static extern int GdcaReadCert(uint certType, uint encodeType, byte[] certData, ref uint certDataLen);

        /// <summary>
        /// byte[] arguments are blittable and pinned during the call, so native writes into them
        /// appear in the managed arrays. A null array passes a null pointer, which the length-query
        /// calls rely on, and the ref lengths carry the DLL's reported sizes back.
        /// </summary>
        [DllImport(MYDLLNAME)]
        public static extern int GdcaGetCode(uint certType, byte[] Data, ref uint DataLen, byte[] Signature, ref uint SignatureLen);

        [DllImport(MYDLLNAME)]
        public static extern int GdcaChangePIN(uint loginType, byte[] oldPIN, uint oldPINLen, byte[] newPIN, uint newPINLen, ref uint retrynum);

        [DllImport(MYDLLNAME)]
        public static extern int GdcaLogin(uint loginType, byte[] PIN, uint PINLen, ref uint retrynum);

        [DllImport(MYDLLNAME)]
        public static extern int GdcaLogout();

        [DllImport(MYDLLNAME)]
        public static extern int GdcaLoginStatus(uint loginType, ref int status);

        /// <summary>
        /// outDataLen is set to the buffer size by the caller above and read back afterward as the
        /// produced length.
        /// </summary>
        [DllImport(MYDLLNAME)]
        public static extern int GdcaOpenEnvelopeCode(uint codeType, byte[] EnvelopeData, uint EnvelopeDataLen, byte[] outData, ref uint outDataLen);

        [DllImport(MYDLLNAME)]
        public static extern int GdcaUpdateCode(uint codeType, byte[] certData, uint certDataLen, byte[] Data, uint DataLen);
    }
}
