/*
 * Exposes the static SZCA helpers as instance methods, mostly forwarding calls unchanged.
 * ViewCertDetails holds the only local logic: it reads a certificate as text, strips PEM-style
 * marker lines, decodes the Base64 body and opens the shared certificate detail dialog. An empty
 * read or any thrown exception gives -1.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using NORVOBEXCom.certsInforWindow;
using StaticSZCA = ValviRa.Windows.COM.SZCA.SZCA_Com;

namespace NORVOBEXCom.SZCA
{
    #region SZCA调用类

    /// <summary>
    /// SZCA Key 的实例调用类，转调 ValviRa.Windows.COM.SZCA.SZCA_Com
    /// </summary>
    public class SZCA_Com
    {
        /// <summary>检查是否插入 SZCA Key，未插入返回 0</summary>
        public int CheckSZCA()
        {
            return StaticSZCA.CheckSZCA();
        }

        /// <summary>把 Key 中的证书导入证书存储</summary>
        public int AddCertToIEStore()
        {
            return StaticSZCA.AddCertToIEStore();
        }

        /// <summary>从证书存储删除 Key 中的证书</summary>
        public int RemoveCertFromIEStore()
        {
            return StaticSZCA.RemoveCertFromIEStore();
        }

        /// <summary>读取营业执照数据</summary>
        public string GetBLCode()
        {
            return StaticSZCA.GetBLCode();
        }

        /// <summary>读取组织机构代码数据</summary>
        public string GetCCCode()
        {
            return StaticSZCA.GetCCCode();
        }

        /// <summary>用 Key 的加密证书封装数字信封</summary>
        public string EnvelopEncrypt(string data)
        {
            return StaticSZCA.EnvelopEncrypt(data);
        }

        /// <summary>Base64 编码</summary>
        public string Base64Encode(string data)
        {
            return StaticSZCA.Base64Encode(data);
        }

        /// <summary>读取证书：0 加密证书，1 签名证书</summary>
        public string GetCertData(int index)
        {
            // The int is cast straight to the enum, so an index with no matching member is passed
            // on as that raw value.
            return StaticSZCA.GetCertData((StaticSZCA.CertType)index);
        }

        /// <summary>
        /// 显示证书详细信息：0 加密证书，1 签名证书。成功返回 0，读不到证书返回 -1
        /// </summary>
        public int ViewCertDetails(int index)
        {
            string cert = GetCertData(index);
            // Null or empty text means no certificate could be read, so no decoding is tried.
            if (string.IsNullOrEmpty(cert))
            {
                return -1;
            }
            try
            {
                // The pattern removes markers such as -----BEGIN CERTIFICATE----- and -----END
                // CERTIFICATE-----; Convert.FromBase64String ignores the remaining line breaks.
                byte[] encoded = Convert.FromBase64String(Regex.Replace(cert, "-----[^-]+-----", ""));
                KeyPal.ShowCert(new X509Certificate2(encoded));
            }
            catch (Exception ex)
            {
                ValviRa.Windows.CommonClass.LogHelper.WriteLog(typeof(SZCA_Com), ex);
                return -1;
            }
            return 0;
        }
    }

    #endregion
}
