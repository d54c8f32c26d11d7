// 替身：厂商数字信封格式的替代。执照服务替身用它把数据封给一张加密证书，
// 各厂商 Key 替身用它打开信封；只有持有同一张加密证书的 Key 能打开。
// 格式（明文）：ENVELOPE:<证书 Base64 正文的 FNV-1a 64 位散列，16 位大写十六进制>:<数据的 Base64>
// 各厂商写入路径收到的服务应答（text 为执照 XML 或组织机构代码记录的 名称:值 各行，UTF-8）：
//   NETCA：Base64(Seal(加密证书, ASCII(Base64(text))))；GDCA：Seal(加密证书, text)；
//   SZCA：Seal(加密证书, Base64(text))；BJCA：Seal(加密证书, Base64(text + 0x10 + 签名))。
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace UsbKeyStubs
{
    public static class Envelope
    {
        private const string Prefix = "ENVELOPE:";

        /// <summary>证书（PEM 或 Base64）的标识：去掉首尾行和空白后的 Base64 正文的 FNV-1a 64 位散列</summary>
        public static string CertId(string cert)
        {
            string body = Regex.Replace(cert, "-----[A-Z ]+-----|\\s", "");
            ulong hash = 14695981039346656037UL;
            foreach (char c in body)
            {
                hash ^= (byte)c;
                hash *= 1099511628211UL;
            }
            return hash.ToString("X16");
        }

        /// <summary>把数据封给加密证书</summary>
        public static string Seal(string encCert, byte[] payload)
        {
            return Prefix + CertId(encCert) + ":" + Convert.ToBase64String(payload);
        }

        /// <summary>用 Key 的加密证书打开信封；不是信封或证书不符时返回 null</summary>
        public static byte[] Open(string envelope, string encCert)
        {
            string[] parts = envelope.Trim().Split(':');
            if (parts.Length != 3 || parts[0] + ":" != Prefix || parts[1] != CertId(encCert))
            {
                return null;
            }
            try
            {
                return Convert.FromBase64String(parts[2]);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>信封文本的字节形式（UTF-8）</summary>
        public static byte[] ToBytes(string envelope)
        {
            return Encoding.UTF8.GetBytes(envelope);
        }
    }
}
