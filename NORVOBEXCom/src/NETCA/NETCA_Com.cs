/*
 * Wraps static NETCA helpers as instance methods, forwarding registration, key counting and
 * license-data reads unchanged. The one method with its own logic turns the Base64 certificates
 * returned by GetCerts into native certificate context handles. It groups signing certificates
 * before encryption certificates so that callers can pick them by position.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ValviRa.Windows.COM.NETCA.RegCACerts;
using ValviRa.Windows.CommonClass.JudgeEncryptCert;

namespace NORVOBEXCom.NETCA
{
    #region NETCA调用类

    /// <summary>
    /// NETCA Key 的实例调用类，转调 ValviRa.Windows.COM 中的 NETCA 静态类
    /// </summary>
    public class NETCA_Com
    {
        /// <summary>
        /// 把 Key 中的证书导入证书存储
        /// </summary>
        public void RegNetcaCerts()
        {
            ValviRa.Windows.COM.NETCA.NETCA_Com.RegNetcaCerts();
        }

        /// <summary>
        /// 从证书存储删除 Key 中的证书
        /// </summary>
        public void UnRegNetcaCerts()
        {
            ValviRa.Windows.COM.NETCA.NETCA_Com.UnRegNetcaCerts();
        }

        /// <summary>
        /// 插入的 NETCA Key 个数
        /// </summary>
        public int checkNetCA()
        {
            return ValviRa.Windows.COM.NETCA.GetNetcaCerts.checkNetCA();
        }

        /// <summary>
        /// 读取营业执照数据
        /// </summary>
        public string getBusinessLic()
        {
            return ValviRa.Windows.COM.NETCA.GetNetcaCerts.getBusinessLic();
        }

        /// <summary>
        /// 读取营业执照签名数据
        /// </summary>
        public string getBusinessLicSignData()
        {
            return ValviRa.Windows.COM.NETCA.GetNetcaCerts.getBusinessLicSignData();
        }

        /// <summary>
        /// 读取组织机构代码数据
        /// </summary>
        public string getCodeCard()
        {
            return ValviRa.Windows.COM.NETCA.GetNetcaCerts.getCodeCard();
        }

        /// <summary>
        /// 读取组织机构代码签名数据
        /// </summary>
        public string getCodeCardSignData()
        {
            return ValviRa.Windows.COM.NETCA.GetNetcaCerts.getCodeCardSignData();
        }

        /// <summary>
        /// 第一个 Key 中的全部证书（Base64）
        /// </summary>
        public string[] GetCerts(int count)
        {
            return ValviRa.Windows.COM.NETCA.GetNetcaCerts.GetCerts(count);
        }

        /// <summary>
        /// 第一个 Key 中签名证书、加密证书的证书上下文句柄（依次排列），无证书时返回空数组
        /// </summary>
        public IntPtr[] GetCertsForDetailInfor(int count)
        {
            // Two lists keep the kinds apart while iterating, so the result is all signing
            // contexts followed by all encryption contexts, whatever order GetCerts returned.
            List<IntPtr> signCerts = new List<IntPtr>();
            List<IntPtr> encryptCerts = new List<IntPtr>();
            string[] certs = GetCerts(count);
            // A null result from GetCerts yields an empty array rather than an exception.
            if (certs != null)
            {
                foreach (string cert in certs)
                {
                    byte[] encoded = Convert.FromBase64String(cert);
                    // Any certificate that JudgeCert does not classify as an encryption
                    // certificate is treated as a signing certificate.
                    bool isSign = !JudgeCert.isEncryptCert(cert);
                    // The DER bytes are copied into unmanaged memory because the context-creation
                    // call takes a raw pointer and a length; that buffer is released after each
                    // context is created.
                    IntPtr pbEncoded = Marshal.AllocHGlobal(encoded.Length);
                    Marshal.Copy(encoded, 0, pbEncoded, encoded.Length);
                    (isSign ? signCerts : encryptCerts).Add(Interop.CertCreateCertificateContext(EnvelopeDecrypt.NetcaDefine.X509_ASN_ENCODING, pbEncoded, encoded.Length));
                    Marshal.FreeHGlobal(pbEncoded);
                }
            }
            signCerts.AddRange(encryptCerts);
            return signCerts.ToArray();
        }
    }

    #endregion
}
