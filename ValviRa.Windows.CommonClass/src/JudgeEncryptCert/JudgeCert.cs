/*
 * Decides whether a certificate string is encryption-only. It strips PEM armor and whitespace,
 * decodes the Base64 into an X509Certificate2, and reads the first key usage extension. Any
 * decoding or parsing failure is logged and reported as false.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace ValviRa.Windows.CommonClass.JudgeEncryptCert
{
    /// <summary>
    /// 判断证书是否为加密证书
    /// </summary>
    public static class JudgeCert
    {
        /// <summary>
        /// 证书（PEM或Base64）的密钥用法为加密（keyEncipherment/dataEncipherment）且不含签名用法时返回true
        /// </summary>
        public static bool isEncryptCert(string cert)
        {
            try
            {
                // Removes header lines such as "-----BEGIN CERTIFICATE-----" (capitals and spaces
                // between dashes) and all whitespace, so bare Base64 passes through unchanged.
                string base64 = Regex.Replace(cert, "-----[A-Z ]+-----|\\s", "");
                X509Certificate2 x509 = new X509Certificate2(Convert.FromBase64String(base64));
                foreach (X509Extension ext in x509.Extensions)
                {
                    X509KeyUsageExtension usage = ext as X509KeyUsageExtension;
                    if (usage != null)
                    {
                        X509KeyUsageFlags flags = usage.KeyUsages;
                        bool encrypt = (flags & (X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DataEncipherment)) != 0;
                        bool sign = (flags & (X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation)) != 0;
                        // KeyEncipherment alone gives true, while KeyEncipherment with
                        // DigitalSignature gives false. Only the first key usage extension found
                        // is examined.
                        return encrypt && !sign;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(JudgeCert), "判断加密证书：" + ex.Message);
            }
            // Reached when there is no key usage extension at all or when an exception was logged.
            return false;
        }
    }
}
