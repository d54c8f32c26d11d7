// 替身：各 CA 厂商 USB Key 硬件的替代。环境变量 USBKEY_DIR 下每个子目录 <厂商>-<序号> 是一把插入的 Key，
// 内有 pin、enc.cer、sign.cer、licence.xml、orgcode.txt；各厂商中间件替身通过本类读写它们。
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace UsbKeyStubs
{
    /// <summary>
    /// 一把模拟 Key（一个 Key 目录）
    /// </summary>
    internal class KeyFolder
    {
        /// <summary>PIN 最多可连续输错的次数</summary>
        public const int MaxRetry = 6;

        /// <summary>执照文件名</summary>
        public const string LicenceFile = "licence.xml";
        /// <summary>组织机构代码记录文件名</summary>
        public const string OrgCodeFile = "orgcode.txt";

        /// <summary>
        /// The PIN retry counts and the logged-in set live only in these static collections, keyed
        /// by the Key directory. They are lost when the process ends, and a Key with no entry
        /// starts again at MaxRetry. A real token keeps its retry counter on the device, so a
        /// locked token stays locked across restarts.
        /// </summary>
        private static readonly Dictionary<string, int> retryLeft = new Dictionary<string, int>();
        private static readonly HashSet<string> verified = new HashSet<string>();

        public readonly string Dir;
        public readonly string Vendor;
        public readonly string Serial;

        private KeyFolder(string dir)
        {
            Dir = dir;
            string name = Path.GetFileName(dir);
            int dash = name.IndexOf('-');
            Vendor = name.Substring(0, dash);
            Serial = name.Substring(dash + 1);
        }

        /// <summary>模拟 Key 所在目录（USBKEY_DIR），未设置时为 null</summary>
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("USBKEY_DIR");
                return string.IsNullOrEmpty(root) ? null : Path.GetFullPath(root);
            }
        }

        /// <summary>当前插入的某厂商的全部 Key，按序号排列</summary>
        public static List<KeyFolder> All(string vendor)
        {
            List<KeyFolder> keys = new List<KeyFolder>();
            string root = Root;
            if (root == null || !Directory.Exists(root))
            {
                return keys;
            }
            string[] dirs = Directory.GetDirectories(root, vendor + "-*");
            Array.Sort(dirs, StringComparer.Ordinal);
            foreach (string dir in dirs)
            {
                keys.Add(new KeyFolder(dir));
            }
            return keys;
        }

        /// <summary>某厂商的第一把 Key（给出序号时为该序号的 Key），没有时为 null</summary>
        public static KeyFolder First(string vendor, string serial = null)
        {
            foreach (KeyFolder key in All(vendor))
            {
                if (string.IsNullOrEmpty(serial) || key.Serial == serial)
                {
                    return key;
                }
            }
            return null;
        }

        /// <summary>Key 是否仍插着</summary>
        public bool Present
        {
            get { return Directory.Exists(Dir); }
        }

        /// <summary>读取 Key 中的文本文件（UTF-8），不存在时为 null</summary>
        public string ReadText(string file)
        {
            string path = Path.Combine(Dir, file);
            return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : null;
        }

        /// <summary>写入 Key 中的文本文件（UTF-8）</summary>
        public void WriteText(string file, string text)
        {
            File.WriteAllText(Path.Combine(Dir, file), text, new UTF8Encoding(false));
        }

        /// <summary>加密证书（enc=true）或签名证书的 PEM 文本</summary>
        public string CertPem(bool enc)
        {
            return ReadText(enc ? "enc.cer" : "sign.cer");
        }

        /// <summary>证书的 DER 编码</summary>
        public byte[] CertDer(bool enc)
        {
            return PemToDer(CertPem(enc));
        }

        /// <summary>PEM 或 Base64 文本转为 DER</summary>
        public static byte[] PemToDer(string pem)
        {
            return Convert.FromBase64String(Regex.Replace(pem, "-----[A-Z ]+-----|\\s", ""));
        }

        /// <summary>DER 转为 Base64 文本；lineBreaks 时每 64 字符换行（CRLF）</summary>
        public static string DerToBase64(byte[] der, bool lineBreaks)
        {
            string b64 = Convert.ToBase64String(der);
            if (!lineBreaks)
            {
                return b64;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < b64.Length; i += 64)
            {
                sb.Append(b64.Substring(i, Math.Min(64, b64.Length - i))).Append("\r\n");
            }
            return sb.ToString();
        }

        /// <summary>DER 转为 PEM 文本</summary>
        public static string DerToPem(byte[] der)
        {
            return "-----BEGIN CERTIFICATE-----\r\n" + DerToBase64(der, true) + "-----END CERTIFICATE-----\r\n";
        }

        /// <summary>校验 PIN：正确时记为已登录并恢复重试次数；错误时减少重试次数。返回剩余重试次数，正确时为 -1</summary>
        public int CheckPin(string pin)
        {
            int left;
            if (!retryLeft.TryGetValue(Dir, out left))
            {
                left = MaxRetry;
            }
            if (left > 0 && pin != null && pin == (ReadText("pin") ?? "").Trim())
            {
                retryLeft[Dir] = MaxRetry;
                verified.Add(Dir);
                return -1;
            }
            left = Math.Max(0, left - 1);
            retryLeft[Dir] = left;
            return left;
        }

        /// <summary>本进程中是否已用正确 PIN 登录过这把 Key</summary>
        public bool LoggedIn
        {
            get { return verified.Contains(Dir); }
        }

        /// <summary>修改 PIN。返回剩余重试次数，成功时为 -1</summary>
        public int ChangePin(string oldPin, string newPin)
        {
            int left = CheckPin(oldPin);
            if (left < 0)
            {
                WriteText("pin", newPin + "\n");
            }
            return left;
        }

        /// <summary>用本 Key 的加密证书打开信封，证书不符时为 null</summary>
        public byte[] OpenEnvelope(string envelope)
        {
            return Envelope.Open(envelope, CertPem(true));
        }

        /// <summary>证书主题中的某一项（如 CN、O、OU）</summary>
        public static string SubjectPart(X509Certificate2 cert, string name)
        {
            foreach (string part in Regex.Split(cert.Subject, ",\\s*"))
            {
                if (part.StartsWith(name + "="))
                {
                    return part.Substring(name.Length + 1).Trim('"');
                }
            }
            return "";
        }
    }
}
