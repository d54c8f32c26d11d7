/*
 * Wraps the GDCA native calls in MyRegGdcaCertificates as simple methods for the dispatcher:
 * device status checks, certificate registration, PIN change, reading the licence and code data
 * with their signatures, reading certificates and opening an envelope. Data reads run twice. A
 * first GdcaGetCode or GdcaReadCert call with null buffers gets the lengths, and a second call
 * fills buffers sized from them. The bytes are then decoded with Encoding.Default or Base64.
 * GdcaReadSignCert writes both certificates as .cer files in the current directory, and
 * GetCertInfor and GetCertIntPtr load those files back, so that call has to come first. Several
 * methods swallow exceptions and return null or the last native code.
 */
using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using StringToXmlClass = ValviRa.Windows.COM.StringToXmlClass;

namespace NORVOBEXCom.GDCA
{
    //广东CA调用类
    public class GDCA_Com
    {

        //0=>未连接客户端,1=>未插入USBKEY,2=>未登录
        public int GdcaGetLoginStatus()
        {
            // A failed call passes back its return code; otherwise the status filled by the DLL
            // is returned.
            int ret = 0;
            int status = 0;
            // loginType 2 is passed; the status is written through the ref parameter and is only
            // meaningful when the call returns 0.
            ret = MyRegGdcaCertificates.GdcaLoginStatus(2, ref status);
            return ret == 0 ? status : ret;
        }

        //检查是否需要PIN码0=> 插入USBKEY,且需要输入PIN码;1=> 未插入USBKEY;2=> 插入USBKEY,但不需要输入PIN码
        public int GdcaCheck()
        {
            int status = 0;
            // The native return code is dropped and only status is returned; status starts at 0,
            // so the caller sees 0 unless the call writes another value.
            MyRegGdcaCertificates.GdcaCheck(ref status);
            return status;
        }

        //注册证书，在调用其他接口前确保已经调用此接口
        public int RegGdca()
        {
            // The native result is passed through unchanged; GdcaReadSignCert and GdcaReadCert run
            // this same registration themselves before each read.
            return MyRegGdcaCertificates.RegGdcaCertificates();
        }

        //注销证书，在调用其他接口前确保已经调用此接口
        public int UnRegGdca()
        {
            return MyRegGdcaCertificates.UnRegGdcaCertificates();

        }

        //修改pin码
        public int ModifyPIN(string strOldPin, string strNewPin)
        {
            // retryNum is filled by the native call but not returned; only the return code of the
            // change reaches the caller.
            uint retryNum = 0;
            // Each PIN is sent as its Encoding.Default bytes with an explicit length and no
            // terminating zero, so a 6-character ASCII PIN is passed as 6 bytes.
            byte[] oldPin = System.Text.Encoding.Default.GetBytes(strOldPin);
            byte[] newPin = System.Text.Encoding.Default.GetBytes(strNewPin);
            return MyRegGdcaCertificates.GdcaChangePIN(2, oldPin, (uint)oldPin.Length, newPin, (uint)newPin.Length, ref retryNum);


        }
        //剩余重试次数
        public uint OldPinRetryNum(string strOldPin, string strNewPin)
        {
            // The count is read by logging in with the old PIN, so the PIN is never changed; a
            // wrong PIN uses up a retry as any login does.
            uint retryNum = 0;
            byte[] oldPin = System.Text.Encoding.Default.GetBytes(strOldPin);
            // The login's return code is ignored; only the count written into retryNum is
            // returned, which stays 0 if the call writes nothing.
            MyRegGdcaCertificates.GdcaLogin(2, oldPin, (uint)oldPin.Length, ref retryNum);
            return retryNum;
        }

        //获取营业执照号
        public string GdcaGetBLCode()
        {
            // The result stays null unless both native calls return 0 and no exception is thrown;
            // GetBLCode shows a message for null.
            string yyzzStr = null;
            int ret = 0;
            uint DataLen = 0;
            uint SignLen = 0;
            try
            {
                // First pass with null buffers, certType 2: only DataLen and SignLen are read back
                // from it.
                ret = MyRegGdcaCertificates.GdcaGetCode(2, null, ref DataLen, null, ref SignLen);
                if (ret == 0)
                {
                    // Each buffer gets 8 spare bytes beyond the reported length. DataLen and
                    // SignLen go by ref again, so the lengths the second call writes back are the
                    // ones used for decoding.
                    byte[] Data = new byte[DataLen + 8];
                    byte[] Signature = new byte[SignLen + 8];

                    ret = MyRegGdcaCertificates.GdcaGetCode(2,
                        Data,
                        ref DataLen,
                        Signature,
                        ref SignLen);

                    if (ret == 0)
                    {
                        // Only the DataLen bytes returned are decoded; NULs inside them become
                        // spaces.
                        yyzzStr = System.Text.Encoding.Default.GetString(Data, 0, (int)DataLen);
                        yyzzStr = yyzzStr.Replace("\0", " ");
                       
                    }

                }


            }
            catch (Exception ex)
            {

            }
            return yyzzStr;
        }

        //获取营业执照印章签名true和原文值
        public string[] GdcaGetBLCode_SignatureData() 
        {
            // Element 0 is the signature bytes decoded as text and element 1 is the Base64 of the
            // data.
            string[] retArr = new string[2];
            string signData = null;
            string natureData = null;
            int ret = 0;
            // Both lengths start at 0 and are set only by the first GdcaGetCode call.
            uint DataLen = 0;
            uint SignLen = 0;
            try
            {
                ret = MyRegGdcaCertificates.GdcaGetCode(2, null, ref DataLen, null, ref SignLen);

                // A non-zero code from either call returns the array with both elements still
                // null, while an exception returns null instead of the array.
                if (ret == 0)
                {
                    byte[] pData = new byte[DataLen + 8];
                    byte[] pSignature = new byte[SignLen + 8];
                    ret = MyRegGdcaCertificates.GdcaGetCode(2,
                    pData,
                    ref DataLen,
                    pSignature,
                    ref SignLen);
                    if (ret == 0)
                    {
                        // The signature is decoded over its first SignLen bytes only, as
                        // Encoding.Default text rather than Base64.
                        signData = System.Text.Encoding.Default.GetString(pSignature, 0, (int)SignLen);
                        // The copy keeps the same 8 spare bytes, now zero, so the separator bytes
                        // can be rewritten without touching pData.
                        byte[] byteData = new byte[DataLen + 8];
                        Array.Copy(pData, byteData, DataLen);
                        for (int i = 0; i < DataLen; i++)
                        {

                            // Byte 1 becomes 32 (ASCII space) and byte 16 becomes 10 (line feed);
                            // every other byte is kept, so bytes 65 1 66 16 become 65 32 66 10.
                            if (1 == byteData[i])
                            {
                                byteData[i] = 32;
                            }
                            else if (16 == byteData[i])
                            {
                                byteData[i] = 10;
                            }
                        }
                        // byteData.Length - 8 equals DataLen, so the padding is left out; with
                        // DataLen 20, 28 bytes are allocated and exactly 20 are encoded.
                        natureData = Convert.ToBase64String(byteData, 0, byteData.Length - 8);
                        retArr[0] = signData;
                        retArr[1] = natureData;
                    }
                }
            }
            catch (Exception ex) 
            {
                // Any exception makes the whole result null, unlike a failed native call, which
                // leaves a two-element array of nulls.
                retArr = null;
            
            }
            return retArr;
        }

        //获取代码证号
        public string GdcaGetCCCode() 
        {
            string dmzStr = null;
            int ret = 0;
            uint DataLen = 0;
            uint SignLen = 0;
            try
            {
                // certType 1 reads the code data instead of the licence data; the two-pass length
                // query is the same as in GdcaGetBLCode.
                ret = MyRegGdcaCertificates.GdcaGetCode(1, null, ref DataLen, null, ref SignLen);
                if (ret == 0)
                {
                    byte[] Data = new byte[DataLen + 8];
                    byte[] Signature = new byte[SignLen + 8];

                    ret = MyRegGdcaCertificates.GdcaGetCode(1,
                        Data,
                        ref DataLen,
                        Signature,
                        ref SignLen);

                    if (ret == 0)
                    {
                        // byteData holds DataLen copied bytes followed by 8 zero bytes from the
                        // allocation.
                        byte[] byteData = new byte[DataLen + 8];
                        Array.Copy(Data, byteData, DataLen);
                        for (int i = 0; i < DataLen; i++)
                        {
                            // Here byte 1 becomes 58, the ASCII colon, rather than a space as in
                            // the signature methods; byte 16 still becomes a line feed.
                            if (1 == byteData[i])
                            {
                                byteData[i] = 58;
                            }
                            else if (16 == byteData[i])
                            {
                                byteData[i] = 10;
                            }
                        }
                        // The whole of byteData is decoded, the 8 zero padding bytes included,
                        // unlike GdcaGetBLCode, which decodes only DataLen bytes.
                        dmzStr = System.Text.Encoding.Default.GetString(byteData);
                        dmzStr = StringToXmlClass.ConvertStringToXml(dmzStr);
                    }

                }


            }
            catch (Exception ex)
            {

            }
            // Null when either native call fails or any step throws, which GetCCCode reports as no
            // code information.
            return dmzStr;
        }

        //获取代码证印章签名true和原文值
        public string[] GdcaGetCCCode_SignatureData()
        {
            string[] retArr = new string[2];
            string signData = null;
            string natureData = null;
            int ret = 0;
            uint DataLen = 0;
            uint SignLen = 0;
            try
            {
                // Same steps as GdcaGetBLCode_SignatureData but with certType 1; byte 1 maps to a
                // space here, not the colon used by GdcaGetCCCode.
                ret = MyRegGdcaCertificates.GdcaGetCode(1, null, ref DataLen, null, ref SignLen);

                if (ret == 0)
                {
                    byte[] pData = new byte[DataLen + 8];
                    byte[] pSignature = new byte[SignLen + 8];
                    ret = MyRegGdcaCertificates.GdcaGetCode(1,
                    pData,
                    ref DataLen,
                    pSignature,
                    ref SignLen);
                    if (ret == 0)
                    {
                        signData = System.Text.Encoding.Default.GetString(pSignature, 0, (int)SignLen);
                        byte[] byteData = new byte[DataLen + 8];
                        Array.Copy(pData, byteData, DataLen);
                        for (int i = 0; i < DataLen; i++)
                        {

                            if (1 == byteData[i])
                            {
                                byteData[i] = 32;
                            }
                            else if (16 == byteData[i])
                            {
                                byteData[i] = 10;
                            }
                        }
                        // Only the DataLen data bytes are encoded, so the 8 zero padding bytes
                        // never reach the Base64 text.
                        natureData = Convert.ToBase64String(byteData, 0, byteData.Length - 8);
                        
                        retArr[0] = signData;
                        retArr[1] = natureData;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception returns null for the array, while a failed native call returns two
                // null elements.
                retArr = null;

            }
            return retArr;
        }

        /// <summary>
        /// 获取证书信息
        /// </summary>
        /// <param name="encodeType">编码类型 1-PEM编码 2-DER编码</param>
        /// <returns></returns>
        public string[] GdcaReadSignCert( uint encodeType)
        {
            // Element 0 is the encryption certificate and element 1 the signing certificate; each
            // stays null if its own read fails.
            string[] retCert = new string[2];
            int ret = 0;
            // Registration runs before every read; if it returns non-zero, both certificate reads
            // are skipped.
            ret = MyRegGdcaCertificates.RegGdcaCertificates();
           
            if (ret == 0)
            {
                //读取加密证书
                uint certDataLen = 0;
                // Size query with a null buffer; the length comes back through certDataLen.
                ret = MyRegGdcaCertificates.GdcaReadCert(1, encodeType, null, ref certDataLen);

                if (ret == 0)
                {
                    // The buffer is a fixed 8192 bytes rather than the queried length; the decode
                    // and the file write use only certDataLen bytes.
                    byte[] certData = new byte[8192];

                    ret = MyRegGdcaCertificates.GdcaReadCert(1, encodeType, certData, ref certDataLen);
                    if (ret == 0)
                    {
                        try
                        {
                            // With encodeType 2 (DER in the summary), which GetCerts passes, this
                            // string is Encoding.Default applied to binary bytes.
                            retCert[0] = System.Text.Encoding.Default.GetString(certData, 0, (int)certDataLen);
                            // The file goes to the current working directory, replaced and holding
                            // only the certificate's bytes. GetCertIntPtr and GetCertInfor read it
                            // back from there.
                            FileStream fs = new FileStream("加密证书.cer", FileMode.Create);
                            // Only certDataLen bytes are written, so the file holds the
                            // certificate without the unused tail of the buffer.
                            fs.Write(certData, 0, (int)certDataLen);
                            fs.Flush();
                            fs.Close();
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }

                //读取签名证书
               
                ret = MyRegGdcaCertificates.GdcaReadCert(2, encodeType, null, ref certDataLen);

                // This read does not depend on the encryption read succeeding; a failure there
                // still lets the signing certificate be read and saved.
                if (ret == 0)
                {
                    byte[] certData = new byte[8192];

                    ret = MyRegGdcaCertificates.GdcaReadCert(2, encodeType, certData, ref certDataLen);
                    if (ret == 0)
                    {
                        try
                        {
                            retCert[1] = System.Text.Encoding.Default.GetString(certData, 0, (int)certDataLen);
                            // Same handling as the encryption certificate, saved under the signing
                            // certificate's file name for GetCertInfor and GetCertIntPtr with
                            // bSign 2.
                            FileStream fs = new FileStream("签名证书.cer", FileMode.Create);
                            fs.Write(certData, 0, (int)certDataLen);
                            fs.Flush();
                            fs.Close();
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            return retCert;
        }

        //获取证书单个
        public string GdcaReadCert( uint encodeType, uint bSign)
        {
            // Stays null unless registration and both reads return 0; no file is written here,
            // unlike GdcaReadSignCert.
            string Cert = null;
            int ret = 0;
            ret = MyRegGdcaCertificates.RegGdcaCertificates();

            if (ret == 0)
            {
                uint certDataLen = 0;
                // bSign is passed as the native certType, so 1 and 2 pick the same certificates as
                // the two reads in GdcaReadSignCert.
                ret = MyRegGdcaCertificates.GdcaReadCert(bSign, encodeType, null, ref certDataLen);

                if (ret == 0)
                {
                    byte[] certData = new byte[8192];

                    ret = MyRegGdcaCertificates.GdcaReadCert(bSign, encodeType, certData, ref certDataLen);
                    if (ret == 0)
                    {
                        try
                        {
                          Cert = System.Text.Encoding.Default.GetString(certData, 0, (int)certDataLen);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            return Cert;
        }

        //获取证书信息
        public string[] GetCertInfor(int bSign) 
        {
            // Reads the files written by GdcaReadSignCert in the current directory. The array is
            // issuer, subject, start date, end date and type label. Element 5 is never set. Dates
            // use the current culture's long date format.
            string[] CertInfor = new string[6];
            X509Certificate Cert = null;
            string certType=null;
            string path =null;
            if (bSign == 1)
            {
                path =System.AppDomain.CurrentDomain.BaseDirectory + "加密证书.cer";
                // The relative file name is resolved against the current working directory, the
                // same place GdcaReadSignCert writes it.
                Cert = X509Certificate.CreateFromCertFile("加密证书.cer");
                certType = "加密证书";
            }

            if (bSign == 2)
            {
                path =System.AppDomain.CurrentDomain.BaseDirectory + "签名证书.cer";
                Cert = X509Certificate.CreateFromCertFile("签名证书.cer");
                certType = "签名证书";
            }
            // For a bSign other than 1 or 2, Cert is still null when it reaches this constructor;
            // nothing in the method catches exceptions.
            X509Certificate2 x509Cert2 = new X509Certificate2(Cert);
            //颁发者
            CertInfor[0] = x509Cert2.Issuer;
            CertInfor[1] = x509Cert2.Subject;
            // Only the date part is kept, so the time of day on NotBefore and NotAfter is dropped
            // before formatting.
            CertInfor[2] = x509Cert2.NotBefore.Date.ToLongDateString();
            CertInfor[3] = x509Cert2.NotAfter.Date.ToLongDateString();
            CertInfor[4] = certType;
            return CertInfor;
        
        }
        /// <summary>
        /// GetCertIntPtr 最近返回的句柄所属的证书：保持引用，句柄在下次调用前一直有效
        /// </summary>
        private X509Certificate handleCert;
        //获取包含证书信息的IntPtr
        public  IntPtr GetCertIntPtr(int bSign) 
        {
            X509Certificate Cert = null;
            // Nothing here catches exceptions, so a missing .cer file, when GdcaReadSignCert has
            // not run in this directory, reaches the caller.
            if (bSign == 1)
            {
                Cert = X509Certificate.CreateFromCertFile("加密证书.cer");
            }

            if (bSign == 2)
            {
                Cert = X509Certificate.CreateFromCertFile("签名证书.cer");
            }
            handleCert = Cert;
            return Cert.Handle;
        }

        /// <summary>
        /// 解封装证书
        /// </summary>
        /// <param name="codeType">编码类型</param>
        /// <param name="codeStr">封装证书</param>
        /// <returns></returns>
        public int GdcaOpenEnvelopeCode(   uint codeType, string codeStr)
        {
            // ret starts at 1, so an empty codeStr returns 1 without any native call. Exceptions
            // are swallowed and the last ret is returned.
            int ret = 1;
            byte[] certData = null;
            uint certDataLen = 0;
            byte[] EnvelopeData = null;
            uint EnvelopeDataLen = 0;
            byte[] outData = null;
            uint outDataLen = 0;

            try
            {
                // The envelope text becomes its Encoding.Default bytes. A null codeStr makes
                // GetBytes throw, which is swallowed, so the method returns 1.
                EnvelopeData = Encoding.Default.GetBytes(codeStr);
                EnvelopeDataLen = (uint)EnvelopeData.Length;

                if (EnvelopeDataLen > 0)
                {
                    // The update is given the certificate file Certs\sz_biaoyuan.cer with the data.
                    certData = File.ReadAllBytes(ValviRa.Windows.CommonClass.ComClass.GetPath("\\Certs\\sz_biaoyuan.cer"));
                    certDataLen = (uint)certData.Length;
                    // The output buffer is twice the envelope size, so a 100-byte envelope gets a
                    // 200-byte buffer; the open writes the decrypted length back into outDataLen.
                    outDataLen = EnvelopeDataLen * 2;
                    outData = new byte[outDataLen];

                    // The same codeType is passed to both the open and the update.
                    ret = MyRegGdcaCertificates.GdcaOpenEnvelopeCode(
                        codeType,
                        EnvelopeData,
                        EnvelopeDataLen,
                       outData,
                        ref outDataLen
                        );

                    if (ret == 0)
                    {
                        // The update runs only when the open returns 0, and its return code
                        // becomes the method's result.
                        ret =  MyRegGdcaCertificates.GdcaUpdateCode(  codeType,
                            certData,
                            certDataLen,
                            outData,
                            outDataLen
                            );
                    }


                }
            }
            catch (Exception ex)
            {
            }
            return ret;
        }
    
    
    
    }
}
