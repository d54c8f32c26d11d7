/*
 * Exposes one COM object that sends each request to the wrapper for whichever vendor's certificate
 * device is detected: NETCA, GDCA or SZCA. Every public method first calls GetNORVOBEXType, then
 * runs that vendor's wrapper and adapts its result by trimming padding, picking signature or
 * original data, or building Base64. When no device is found, most methods show a message box and
 * return null, -1, 0 or nothing. For GDCA, GetCerts goes through GdcaReadSignCert, which writes
 * the certificate files that both detail methods load.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Drawing;


namespace NORVOBEXCom
{
    /// <summary>
    /// COM-visible class with no generated class interface, so COM callers reach it only through
    /// NORVOBEXClient_Interface, and its events come from NORVOBEXClient_Events.
    /// </summary>
    [Guid("26E16476-BCFF-426F-8F6A-D842062CF102")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(NORVOBEXClient_Events))]
    public class NORVOBEXClient_COM : NORVOBEXClient_Interface
    {
        /// <summary>
        /// One wrapper per vendor for the life of the COM object. Each public method calls
        /// GetNORVOBEXType again and dispatches to one of these.
        /// </summary>
        GDCA.GDCA_Com gdca_Com = new GDCA.GDCA_Com();
        SZCA.SZCA_Com szca_Com = new SZCA.SZCA_Com();
        NETCA.NETCA_Com netca_Com = new NETCA.NETCA_Com();

        /// <summary>
        /// Order matters: NETCA is checked first, then GDCA, then SZCA. Each zero moves on to the
        /// next check and the first non-zero value picks that vendor, so checkNetCA 0 with
        /// gdcaStatus 2 gives "GDCA". All three zero gives null.
        /// </summary>
        public string GetNORVOBEXType()
        {
            string type = null;
            try
            {
                int netcaStatus = ValviRa.Windows.COM.NETCA.GetNetcaCerts.checkNetCA();
                if (netcaStatus == 0)
                {
                    int gdcaStatus = 0;
                    // The binding is called directly and its return code is ignored; only the
                    // status written into gdcaStatus decides.
                    GDCA.MyRegGdcaCertificates.GdcaCheck(ref gdcaStatus);
                    if (gdcaStatus == 0)
                    {
                        int szcaStatus = szca_Com.CheckSZCA();
                        if (szcaStatus == 0)
                        {
                            type = null;
                        }
                        else
                        {
                            type = "SZCA";
                        }
                    }
                    else
                    {
                        type = "GDCA";
                    }
                }
                else
                {
                    type = "NETCA";
                }
            }
            catch (Exception)
            {
            }
            return type;
        }

        public int AddCertToIEStore()
        {
            int result = -1;
            try
            {
                // Exceptions from the vendor calls are rethrown to the COM caller; only
                // GetNORVOBEXType swallows its own.
                string type = GetNORVOBEXType();
                if (type == null)
                {
                    System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                    return -1;
                }
                if (type == "NETCA")
                {
                    // The result of this call is not inspected, so result becomes 0 whenever it
                    // returns.
                    netca_Com.RegNetcaCerts();
                    result = 0;
                }
                else if (type == "GDCA")
                {
                    // GDCA and SZCA return their vendor codes directly, so non-zero values here
                    // are vendor-specific.
                    result = gdca_Com.RegGdca();
                }
                else if (type == "SZCA")
                {
                    result = szca_Com.AddCertToIEStore();
                }
                else
                {
                    // GetNORVOBEXType only returns the three names above or null, so this branch is
                    // reached only if another name is added there.
                    System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                    return -1;
                }

            }
            catch
            {
                throw;
            }
            return result;
        }

        public int RemoveCertFromIEStore()
        {
            int result = -1;
            try
            {
                string type = GetNORVOBEXType();
                if (type == null)
                {
                    System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                    return -1;
                }
                if (type == "NETCA")
                {
                    // As in AddCertToIEStore, the NETCA unregistration reports 0 whenever the call
                    // returns.
                    netca_Com.UnRegNetcaCerts();
                    result = 0;
                }
                else if (type == "GDCA")
                {
                    result = gdca_Com.UnRegGdca();
                }
                else if (type == "SZCA")
                {
                    result = szca_Com.RemoveCertFromIEStore();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                    return -1;
                }

            }
            catch
            {
                throw;
            }
            return result;
        }

        public int checkCA()
        {
            // result starts at 0, which is also what the no-device and unknown-type paths return.
            int result = 0;
            string type = GetNORVOBEXType();
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return result;
            }
            if (type == "NETCA")
            {
                result = netca_Com.checkNetCA();
            }
            else if (type == "GDCA")
            {
                // Returns the GDCA status from GdcaCheck, not a native return code.
                result = gdca_Com.GdcaCheck();
            }
            else if (type == "SZCA")
            {
                result = szca_Com.CheckSZCA();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return 0;
            }
            return result;
        }

        //获取执照号
        public string GetBLCode()
        {
            string blCode = null;
            string type = GetNORVOBEXType();
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return blCode;
            }
            if (type == "NETCA")
            {
                blCode = netca_Com.getBusinessLic();
            }
            else if (type == "GDCA")
            {
                // NULs in the GDCA licence string are turned into spaces, so trailing ones are
                // trimmed here.
                blCode = gdca_Com.GdcaGetBLCode();
                if (blCode != null)
                {
                    blCode = blCode.TrimEnd(new char[] { ' ' });
                }
            }
            else if (type == "SZCA")
            {
                blCode = szca_Com.GetBLCode();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return blCode;
            }
            // An empty string or "-1" also counts as missing and shows the message, but the value
            // is still returned as it is.
            if (blCode == null || blCode == "" || blCode == "-1")
            {
                System.Windows.Forms.MessageBox.Show("无营业执照信息！");
                return blCode;
            }

            return blCode;
        }

        //个人印章签名值,非电子营业执照的组织机构数字证书返回空
        public string GetBLCode_SignData()
        {
            string SignatureData = null;
            string type = GetNORVOBEXType();
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return SignatureData;
            }
            if (type == "NETCA")
            {
                SignatureData = netca_Com.getBusinessLicSignData();
            }
            else if (type == "GDCA")
            {
                string[] gdcaData = gdca_Com.GdcaGetBLCode_SignatureData();
                // Only the signature element is used, and the device is read again because each
                // call to GdcaGetBLCode_SignatureData queries it.
                SignatureData = gdcaData[0];
            }
            else if (type == "SZCA")
            {
                // For SZCA the value is szca_Com.EnvelopEncrypt applied to the licence code from
                // GetBLCode.
                string blCode = szca_Com.GetBLCode();
                SignatureData = szca_Com.EnvelopEncrypt(blCode);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
            }
            return SignatureData;
        }

        //个人印章原文值
        public string GetBLCode_NatureData()
        {
            string type = GetNORVOBEXType();
            string NatureData = null;
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatureData;
            }
            if (type == "NETCA")
            {
                // NETCA has no original-data value here, so null is returned without a message.
                NatureData = null;
            }
            else if (type == "GDCA")
            {
                string[] gdcaData = gdca_Com.GdcaGetBLCode_SignatureData();
                // Element 1 is the Base64 of the licence bytes after the separator bytes were
                // rewritten.
                string rawNatureData = gdcaData[1];
                if (rawNatureData != null)
                {
                    NatureData = rawNatureData.TrimEnd(new char[] { '\0' });
                }
            }
            else if (type == "SZCA")
            {
                string blCode = szca_Com.GetBLCode();
                // For SZCA the original value is szca_Com.Base64Encode of the licence code.
                NatureData = szca_Com.Base64Encode(blCode);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatureData;
            }
            return NatureData;
        }

        //获取代码号
        public string GetCCCode()
        {
            string type = GetNORVOBEXType();
            string ccCode = null;
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return ccCode;
            }
            if (type == "NETCA")
            {
                ccCode = netca_Com.getCodeCard();
            }
            else if (type == "GDCA")
            {
                // The GDCA code string is returned without the TrimEnd that GetBLCode applies to
                // its licence string.
                ccCode = gdca_Com.GdcaGetCCCode();
            }
            else if (type == "SZCA")
            {
                ccCode = szca_Com.GetCCCode();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return ccCode;
            }
            // Unlike GetBLCode, "-1" is not treated as missing here; only null or empty shows the
            // message.
            if (ccCode == null || ccCode == "" )
            {
                System.Windows.Forms.MessageBox.Show("无代码证信息！");
                return ccCode;
            }


            return ccCode;
        }

        //个人印章签名值,非电子营业执照的组织机构数字证书返回空,字段字符间的分隔符为":" 
        public string GetCCCode_SignData()
        {
            string type = GetNORVOBEXType();
            string SignatureData = null;
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return SignatureData;
            }
            if (type == "NETCA")
            {
                string rawSignatureData = netca_Com.getCodeCardSignData();
                if (rawSignatureData != null)
                {
                    // Trailing NULs are trimmed from the NETCA signature text; a null value leaves
                    // SignatureData null.
                    SignatureData = rawSignatureData.TrimEnd(new char[] { '\0' });
                }
            }
            else if (type == "GDCA")
            {
                string[] gdcaData = gdca_Com.GdcaGetCCCode_SignatureData();
                string rawSignatureData = gdcaData[0];
                if (rawSignatureData != null)
                {
                    // The GDCA signature was decoded from SignLen bytes with Encoding.Default, so
                    // any NULs at its end are removed here.
                    SignatureData = rawSignatureData.TrimEnd(new char[] { '\0' });
                }
            }
            else if (type == "SZCA")
            {
                string ccCode = szca_Com.GetCCCode();
                SignatureData = szca_Com.EnvelopEncrypt(ccCode);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return SignatureData;
            }
            return SignatureData;
        }

        //个人印章原文值,非电子营业执照的组织机构数字证书返回空
        public string GetCCCode_NatureData()
        {
            string type = GetNORVOBEXType();
            string NatureData = null;
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatureData;
            }
            if (type == "NETCA")
            {
                NatureData = null;
            }
            else if (type == "GDCA")
            {
                string[] gdcaData = gdca_Com.GdcaGetCCCode_SignatureData();
                // Unlike GetBLCode_NatureData, element 1 is returned without trimming.
                NatureData = gdcaData[1];
            }
            else if (type == "SZCA")
            {
                string ccCode = szca_Com.GetCCCode();
                NatureData = szca_Com.Base64Encode(ccCode);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatureData;
            }
            return NatureData;
        }

        //返回加密证书，签名证书等
        public string[] GetCerts()
        {
            string type = GetNORVOBEXType();
            string[] Certs = null;
            if (type == null) 
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return Certs;
            }
            if (type == "NETCA")
            {
                // The NETCA status from checkNetCA is passed on to its GetCerts; the shape of the
                // returned array is set by that wrapper.
                Certs = netca_Com.GetCerts(netca_Com.checkNetCA());

            }
            else if (type == "GDCA") 
            {
                // encodeType 2 is used, and the call also writes the two .cer files that the GDCA
                // detail methods load; element 0 is encryption, element 1 signing.
                Certs = gdca_Com.GdcaReadSignCert(2);

            }
            else if (type == "SZCA")
            {
                // SZCA indexes 0 and 1 are placed in the same encryption-then-signing order as the
                // GDCA array.
                string EncCert =szca_Com.GetCertData(0);
                string SignCert=   szca_Com.GetCertData(1);
                Certs = new string[2];
                Certs[0] = EncCert;
                Certs[1] = SignCert;
            }
            else 
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return null;
            }
            return Certs;
        }


        //获取加密证书详细信息
        public void GetEncryptCertDetailInfor() 
        {
            string type = GetNORVOBEXType();
            if (type == null) 
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return;
            }
            if (type == "NETCA") 
            {
               IntPtr[] Certs = netca_Com.GetCertsForDetailInfor(netca_Com.checkNetCA());
               // The encryption detail shows index 2 of a three-element NETCA array and index 1
               // otherwise; the signing method uses indexes 1 and 0 for the same cases.
               if (Certs.Length == 3)
               {
                   certsInforWindow.KeyPal.ShowCert(Certs[2]);
               }
               else 
               {
                   certsInforWindow.KeyPal.ShowCert(Certs[1]);
               }
               return;


            }
            if (type == "GDCA")
            {
                // bSign 1 loads the encryption certificate file written by GdcaReadSignCert; if
                // GetCerts has not run, the load throws here.
                IntPtr GdcaCert = gdca_Com.GetCertIntPtr(1);
                certsInforWindow.KeyPal.ShowCert(GdcaCert);
                return;
            }
            if (type == "SZCA")
            {
                // For SZCA the wrapper does the display itself; only a non-zero result produces an
                // error message here.
                int result = szca_Com.ViewCertDetails(0);
                    if (result != 0)
                    {
                        System.Windows.Forms.MessageBox.Show("加密证书显示错误！");
                        return; 
                    }
                  return;
            }
            else 
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return;
            }
        }


        //获取签名证书详细信息
        public void GetSignCertDetailInfor() 
        {
            string type = GetNORVOBEXType();
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return;
            }
            if (type == "NETCA") 
            {
                IntPtr[] Certs = netca_Com.GetCertsForDetailInfor(netca_Com.checkNetCA());
                // A three-element NETCA array gives the signing certificate at index 1, otherwise
                // it is at index 0.
                if (Certs.Length == 3)
                {
                    certsInforWindow.KeyPal.ShowCert(Certs[1]);
                }
                else 
                {
                    certsInforWindow.KeyPal.ShowCert(Certs[0]);
                }
                return;
            }
            if (type == "GDCA")
            {
                // bSign 2 loads the signing certificate file from the current directory.
                IntPtr GdcaCert = gdca_Com.GetCertIntPtr(2);
                certsInforWindow.KeyPal.ShowCert(GdcaCert);
                return;
            }
            if (type == "SZCA")
            {
                // Index 1 selects the signing certificate, matching the SZCA order used in
                // GetCerts.
                int result = szca_Com.ViewCertDetails(1);
                if (result != 0)
                {
                    System.Windows.Forms.MessageBox.Show("签名证书显示错误！");
                    return;
                }
                return;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return;
            }
        }

        //修改证书密码
        public void ChangePin() 
        {
            string type = GetNORVOBEXType();
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return;
            }
            // The form receives the vendor name and is shown modelessly with Show, so this method
            // returns before any PIN is changed.
            ChangePinCode changePinCode = new ChangePinCode(type);
            changePinCode.Show();
        }

        //获取营业执照影像
        public  Image getLicImageCopy() 
        {
            string type = GetNORVOBEXType();
            // There is no device check here: a null type is passed straight to
            // GetData.getImageCopy_Lic.
            return GetData.getImageCopy_Lic(type);
        }
        //获取营业执照影像的字节流
        public string getLicByteCopy() 
        {
            string type = GetNORVOBEXType();
            if (type == null) 
            {
                System.Windows.Forms.MessageBox.Show("请插入组织机构数字证书！");
                return null;
            }
            Image lic = GetData.getImageCopy_Lic(type);
            if (lic == null)
            {
                return null;
            }
            // The format is read before the using blocks dispose the image, and the image is
            // re-saved in that same format.
            System.Drawing.Imaging.ImageFormat format = lic.RawFormat;
            using (lic)
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                {
                    lic.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Png))
                {
                    lic.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                {
                    lic.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                {
                    lic.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                {
                    lic.Save(ms, System.Drawing.Imaging.ImageFormat.Icon);
                }
                // For any format not listed, nothing is saved, ms stays empty and the result is an
                // empty Base64 string.
                byte[] bytes = new byte[ms.Length];
                // Save leaves the stream position at the end, so it is moved back to 0 before all
                // ms.Length bytes are read.
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                ms.Read(bytes, 0, bytes.Length);
                return Convert.ToBase64String(bytes);
            }
        }
        
        //获取代码证影像
        public Image getCodeImageCopy()
        {
            string type = GetNORVOBEXType();
            return GetData.getImageCopy_Code(type);
        }

        //获取代码证影像字节流
        public string getCodeByteCopy()
        {
            string type = GetNORVOBEXType();
            // Unlike getLicByteCopy, there is no null-type check or message; the type goes
            // straight to GetData.
            Image code = GetData.getImageCopy_Code(type);
            if (code == null)
            {
                return null;
            }
            System.Drawing.Imaging.ImageFormat format = code.RawFormat;
            using (code)
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                if (format.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                {
                    code.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Png))
                {
                    code.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Bmp))
                {
                    code.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                {
                    code.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                }
                else if (format.Equals(System.Drawing.Imaging.ImageFormat.Icon))
                {
                    code.Save(ms, System.Drawing.Imaging.ImageFormat.Icon);
                }
                // Same re-encoding as getLicByteCopy; an unlisted format gives an empty string.
                byte[] bytes = new byte[ms.Length];
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                ms.Read(bytes, 0, bytes.Length);
                return Convert.ToBase64String(bytes);
            }
        }
    }
}
