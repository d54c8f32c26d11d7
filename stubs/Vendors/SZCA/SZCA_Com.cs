// 替身：SZCA（深圳 CA）Key 中间件接口的替代。SZCA 的接口无法获得，本类本身即替身，读写 USBKEY_DIR 下
// SZCA-<序号> 目录中的证书、执照（licence.xml）和组织机构代码记录（orgcode.txt）。
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ValviRa.Windows.COM.NETCA.RegCACerts;
using UsbKeyStubs;

namespace ValviRa.Windows.COM.SZCA
{
    /// <summary>
    /// 深圳 CA Key 操作
    /// </summary>
    public static class SZCA_Com
    {
        /// <summary>证书类型</summary>
        public enum CertType
        {
            EncryptCert = 0,
            SignCert = 1
        }

        private static KeyFolder Key()
        {
            return KeyFolder.First("SZCA");
        }

        /// <summary>插入的 SZCA Key 数量</summary>
        public static int CheckSZCA()
        {
            return KeyFolder.All("SZCA").Count;
        }

        /// <summary>读取执照 XML，无 Key 或无执照时为 ""</summary>
        public static string GetBLCode()
        {
            KeyFolder key = Key();
            return key == null ? "" : key.ReadText(KeyFolder.LicenceFile) ?? "";
        }

        /// <summary>读取组织机构代码记录，转为 &lt;OrgCode&gt; XML；无记录时为 ""</summary>
        public static string GetCCCode()
        {
            KeyFolder key = Key();
            string text = key == null ? null : key.ReadText(KeyFolder.OrgCodeFile);
            return string.IsNullOrEmpty(text) ? "" : StringToXmlClass.ConvertStringToXml(text);
        }

        /// <summary>读取证书（PEM）：0 加密证书，1 签名证书</summary>
        public static string GetCertData(CertType t)
        {
            KeyFolder key = Key();
            return key == null ? "" : key.CertPem(t == CertType.EncryptCert) ?? "";
        }

        private static X509Certificate2 Cert(int bSign)
        {
            KeyFolder key = Key();
            return key == null ? null : new X509Certificate2(key.CertDer(bSign == 0));
        }

        /// <summary>证书主题（bSign：1 签名证书，0 加密证书）</summary>
        public static string GetCerts(int bSign)
        {
            X509Certificate2 c = Cert(bSign);
            return c == null ? "" : c.Subject;
        }

        public static string GetCertIssuer(int bSign)
        {
            X509Certificate2 c = Cert(bSign);
            return c == null ? "" : c.Issuer;
        }

        public static string GetCertStartDate(int bSign)
        {
            X509Certificate2 c = Cert(bSign);
            return c == null ? "" : c.NotBefore.ToString("yyyy-MM-dd");
        }

        public static string GetCertEndDate(int bSign)
        {
            X509Certificate2 c = Cert(bSign);
            return c == null ? "" : c.NotAfter.ToString("yyyy-MM-dd");
        }

        /// <summary>把数据封给本 Key 的加密证书</summary>
        public static string EnvelopEncrypt(string data)
        {
            KeyFolder key = Key();
            return key == null ? "" : Envelope.Seal(key.CertPem(true), Encoding.UTF8.GetBytes(data ?? ""));
        }

        /// <summary>用本 Key 打开信封；需要已校验 PIN，失败时为 ""</summary>
        public static string EnvelopDecrypt(string envelope)
        {
            KeyFolder key = Key();
            if (key == null || !key.LoggedIn)
            {
                return "";
            }
            byte[] data = key.OpenEnvelope(envelope ?? "");
            return data == null ? "" : Encoding.UTF8.GetString(data);
        }

        public static string Base64Encode(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));
        }

        /// <summary>Base64 解码，不是 Base64 时为 ""</summary>
        public static string Base64Decode(string s)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(s ?? ""));
            }
            catch (FormatException)
            {
                return "";
            }
        }

        /// <summary>写入执照：0 成功，-1 失败（无 Key、未校验 PIN 或数据为空）</summary>
        public static int SetBLCode(string s)
        {
            return Write(KeyFolder.LicenceFile, s);
        }

        /// <summary>写入组织机构代码记录：0 成功，-1 失败</summary>
        public static int SetCCCode(string s)
        {
            return Write(KeyFolder.OrgCodeFile, s);
        }

        private static int Write(string file, string s)
        {
            KeyFolder key = Key();
            if (key == null || !key.LoggedIn || string.IsNullOrEmpty(s))
            {
                return -1;
            }
            key.WriteText(file, s);
            return 0;
        }

        /// <summary>校验 PIN</summary>
        public static bool VerifyPin(string pin)
        {
            KeyFolder key = Key();
            return key != null && key.CheckPin(pin) < 0;
        }

        /// <summary>修改 PIN：原 PIN 正确时改为新 PIN</summary>
        public static bool ChangePin(string oldPin, string newPin)
        {
            KeyFolder key = Key();
            return key != null && key.ChangePin(oldPin, newPin) < 0;
        }

        /// <summary>把两张证书加入 Windows 个人存储区：0 成功，-1 无 Key</summary>
        public static int AddCertToIEStore()
        {
            KeyFolder key = Key();
            if (key == null)
            {
                return -1;
            }
            IntPtr store = Interop.CertOpenStore(10, 0, 0, 0, IntPtr.Zero);
            foreach (bool enc in new[] { false, true })
            {
                byte[] der = key.CertDer(enc);
                IntPtr p = System.Runtime.InteropServices.Marshal.AllocHGlobal(der.Length);
                System.Runtime.InteropServices.Marshal.Copy(der, 0, p, der.Length);
                IntPtr ctx = Interop.CertCreateCertificateContext(1, p, der.Length);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(p);
                IntPtr stored;
                Interop.CertAddCertificateContextToStore(store, ctx, 3, out stored);
                Interop.CertFreeCertificateContext(stored);
                Interop.CertFreeCertificateContext(ctx);
            }
            Interop.CertCloseStore(store, 0);
            return 0;
        }

        /// <summary>从 Windows 个人存储区删除本 Key 的证书：0 成功，-1 无 Key</summary>
        public static int RemoveCertFromIEStore()
        {
            KeyFolder key = Key();
            if (key == null)
            {
                return -1;
            }
            string enc = Convert.ToBase64String(key.CertDer(true)), sign = Convert.ToBase64String(key.CertDer(false));
            IntPtr store = Interop.CertOpenStore(10, 0, 0, 0, IntPtr.Zero);
            IntPtr ctx = Interop.CertEnumCertificatesInStore(store, IntPtr.Zero);
            while (ctx != IntPtr.Zero)
            {
                string der = ReadDer(ctx);
                if (der == enc || der == sign)
                {
                    Interop.CertDeleteCertificateFromStore(Interop.CertDuplicateCertificateContext(ctx));
                }
                ctx = Interop.CertEnumCertificatesInStore(store, ctx);
            }
            Interop.CertCloseStore(store, 0);
            return 0;
        }

        private static string ReadDer(IntPtr ctx)
        {
            IntPtr pb = System.Runtime.InteropServices.Marshal.ReadIntPtr(ctx, IntPtr.Size);
            byte[] der = new byte[System.Runtime.InteropServices.Marshal.ReadInt32(ctx, 2 * IntPtr.Size)];
            System.Runtime.InteropServices.Marshal.Copy(pb, der, 0, der.Length);
            return Convert.ToBase64String(der);
        }
    }
}
