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
        /// Probes the vendors in the fixed order NETCA, GDCA, SZCA and returns the name of the
        /// first that reports a nonzero status. If more than one key is present, the earlier vendor
        /// wins. Returns null when all three report 0. An exception from any probe is swallowed, so
        /// it also yields null and the later vendors are not tried.
        /// </summary>
        public string GetNORVOBEXType()
        {
            string type = null;
            try
            {
                int netCARest = ValviRa.Windows.COM.NETCA.GetNetcaCerts.checkNetCA();
                if (netCARest == 0)
                {
                    int gdcaStatus = 0;
                    // This is the same status value that gdca_Com.GdcaCheck returns.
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

        /// <summary>
        /// Returns -1 with a message box when no key is detected. NETCA gives 0 unless its call
        /// throws. GDCA and SZCA return their vendor's own code. Exceptions reach the COM caller.
        /// </summary>
        public int AddCertToIEStore()
        {
            int rest = -1;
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
                    // The result of this call is not inspected, so rest becomes 0 whenever it
                    // returns.
                    netca_Com.RegNetcaCerts();
                    rest = 0;
                }
                else if (type == "GDCA")
                {
                    rest = gdca_Com.RegGdca();
                }
                else if (type == "SZCA")
                {
                    rest = szca_Com.AddCertToIEStore();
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
                // A bare throw rethrows with the original stack trace.
                throw;
            }
            return rest;
        }

        /// <summary>
        /// Mirrors AddCertToIEStore: -1 when no key is detected, 0 for NETCA, and the vendor's own
        /// code otherwise.
        /// </summary>
        public int RemoveCertFromIEStore()
        {
            int rest = -1;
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
                    netca_Com.UnRegNetcaCerts();
                    rest = 0;
                }
                else if (type == "GDCA")
                {
                    rest = gdca_Com.UnRegGdca();
                }
                else if (type == "SZCA")
                {
                    rest = szca_Com.RemoveCertFromIEStore();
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
            return rest;
        }

        /// <summary>
        /// This probes the vendors a second time and returns the detected vendor's own status code.
        /// It returns 0, after a message box, when no key is detected.
        /// </summary>
        public int checkCA()
        {
            int rest = 0;
            string type = GetNORVOBEXType();
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return rest;
            }
            if (type == "NETCA")
            {
                rest = netca_Com.checkNetCA();
            }
            else if (type == "GDCA")
            {
                rest = gdca_Com.GdcaCheck();
            }
            else if (type == "SZCA")
            {
                rest = szca_Com.CheckSZCA();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return 0;
            }
            return rest;
        }

        //获取执照号
        public string GetBLCode()
        {
            string str = null;
            string type = GetNORVOBEXType();
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return str;
            }
            if (type == "NETCA")
            {
                str = netca_Com.getBusinessLic();
            }
            else if (type == "GDCA")
            {
                // NULs in the GDCA licence string are turned into spaces, so trailing ones are
                // trimmed here.
                str = gdca_Com.GdcaGetBLCode();
                if (str != null)
                {
                    str = str.TrimEnd(new char[] { ' ' });
                }
            }
            else if (type == "SZCA")
            {
                str = szca_Com.GetBLCode();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return str;
            }
            // An empty string or "-1" counts as no licence. The value is still returned after the
            // message.
            if (str == null || str == "" || str == "-1")
            {
                System.Windows.Forms.MessageBox.Show("无营业执照信息！");
                return str;
            }

            return str;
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
                // Element 0 of the GDCA pair holds the signature text.
                string[] str = gdca_Com.GdcaGetBLCode_SignatureData();
                SignatureData = str[0];
            }
            else if (type == "SZCA")
            {
                string str = szca_Com.GetBLCode();
                // For SZCA, the licence number run through EnvelopEncrypt is what gets returned as
                // the signature value.
                SignatureData = szca_Com.EnvelopEncrypt(str);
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
            string NatrurlData = null;
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatrurlData;
            }
            if (type == "NETCA")
            {
                // NETCA provides no plain-text value here, so the result is always null.
                NatrurlData = null;
            }
            else if (type == "GDCA")
            {
                // Element 1 of the GDCA pair is the Base64 of the licence data bytes.
                string[] str = gdca_Com.GdcaGetBLCode_SignatureData();
                string NatrurlData1 = str[1];
                if (NatrurlData1 != null)
                {
                    NatrurlData = NatrurlData1.TrimEnd(new char[] { '\0' });
                }
            }
            else if (type == "SZCA")
            {
                string str = szca_Com.GetBLCode();
                NatrurlData = szca_Com.Base64Encode(str);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatrurlData;
            }
            return NatrurlData;
        }

        //获取代码号
        public string GetCCCode()
        {
            string type = GetNORVOBEXType();
            string str = null;
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return str;
            }
            if (type == "NETCA")
            {
                str = netca_Com.getCodeCard();
            }
            else if (type == "GDCA")
            {
                str = gdca_Com.GdcaGetCCCode();
            }
            else if (type == "SZCA")
            {
                str = szca_Com.GetCCCode();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return str;
            }
            // Unlike GetBLCode, "-1" is not treated as empty here.
            if (str == null || str == "" )
            {
                System.Windows.Forms.MessageBox.Show("无代码证信息！");
                return str;
            }


            return str;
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
                // Trailing NUL characters from the native buffer are stripped.
                string str = netca_Com.getCodeCardSignData();
                if (str != null)
                {
                    SignatureData = str.TrimEnd(new char[] { '\0' });
                }
            }
            else if (type == "GDCA")
            {
                string[] str = gdca_Com.GdcaGetCCCode_SignatureData();
                string SignatureData1 = str[0];
                if (SignatureData1 != null)
                {
                    SignatureData = SignatureData1.TrimEnd(new char[] { '\0' });
                }
            }
            else if (type == "SZCA")
            {
                string str1 = szca_Com.GetCCCode();
                string str2 = szca_Com.EnvelopEncrypt(str1);
                SignatureData = str2;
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
            string NatrurlData = null;
            if (type == null)
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatrurlData;
            }
            if (type == "NETCA")
            {
                NatrurlData = null;
            }
            else if (type == "GDCA")
            {
                string[] str = gdca_Com.GdcaGetCCCode_SignatureData();
                string NatrurlData1 = str[1];
                NatrurlData = NatrurlData1;
            }
            else if (type == "SZCA")
            {
                string str = szca_Com.GetCCCode();
                string NatrurlData1 = szca_Com.Base64Encode(str);
                NatrurlData = NatrurlData1;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请检查是否插入组织机构数字证书！");
                return NatrurlData;
            }
            return NatrurlData;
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
                Certs = netca_Com.GetCerts(netca_Com.checkNetCA());

            }
            else if (type == "GDCA") 
            {
                // The 2 requests DER encoding, as documented on GdcaReadSignCert. That call also
                // registers the certificates and writes both certificate files that the GDCA
                // detail views later load. Element 0 is the encryption certificate and element 1
                // the signing certificate.
                Certs = gdca_Com.GdcaReadSignCert(2);

            }
            else if (type == "SZCA")
            {
                // Index 0 is the encryption certificate and index 1 the signing certificate. The
                // same mapping is used by ViewCertDetails below.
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
               // With three handles the encryption certificate is at index 2. Otherwise it is at
               // index 1.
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
                // This loads "加密证书.cer" from the current directory, so GetCerts must have written
                // it first. X509Certificate.CreateFromCertFile throws if the file is absent.
                IntPtr GdcaCert = gdca_Com.GetCertIntPtr(1);
                certsInforWindow.KeyPal.ShowCert(GdcaCert);
                return;
            }
            if (type == "SZCA")
            {
                int rest = szca_Com.ViewCertDetails(0);
                    if (rest != 0)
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
                // With three handles the signing certificate is at index 1. Otherwise it is at
                // index 0.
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
                // This loads "签名证书.cer", written by GetCerts through GdcaReadSignCert.
                IntPtr GdcaCert = gdca_Com.GetCertIntPtr(2);
                certsInforWindow.KeyPal.ShowCert(GdcaCert);
                return;
            }
            if (type == "SZCA")
            {
                int rest = szca_Com.ViewCertDetails(1);
                if (rest != 0)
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
            // The form is shown modelessly, so this returns before the PIN is changed.
            ChangePinCode ChangePinCode = new ChangePinCode(type);
            ChangePinCode.Show();
        }

        //获取营业执照影像
        public  Image getLicImageCopy() 
        {
            string type = GetNORVOBEXType();
            // There is no check for a missing key here. A null type is passed on to GetData as is.
            Image LicImageCopy = GetData.getImageCopy_Lic(type);
            return LicImageCopy;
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
            // The image is re-encoded in its own format. For any format not listed, nothing is
            // written and the result is the empty string.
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
                // MemoryStream.Read copies the whole buffer in one call because the stream is in
                // memory.
                byte[] arr = new byte[ms.Length];
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                ms.Read(arr, 0, (int)arr.Length);
                string strBaes64 = Convert.ToBase64String(arr);
                return strBaes64;
            }
        }
        
        //获取代码证影像
        public Image getCodeImageCopy()
        {
            string type = GetNORVOBEXType();
            Image CodeImageCopy = GetData.getImageCopy_Code(type);
            return CodeImageCopy;
        }

        //获取代码证影像字节流
        public string getCodeByteCopy()
        {
            string type = GetNORVOBEXType();
            Image code = GetData.getImageCopy_Code(type);
            if (code == null)
            {
                return null;
            }
            // Same encoding as getLicByteCopy. Unlisted formats give the empty string.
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
                byte[] arr = new byte[ms.Length];
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                ms.Read(arr, 0, (int)arr.Length);
                string strBaes64 = Convert.ToBase64String(arr);
                return strBaes64;
            }
        }
    }
}
