// 替身：执照服务的业务部分。按加密证书主题中的机构代码（OU）在数据目录中找机构，
// 回答客户端认得的提示文字，或把执照（licence.xml）、组织机构代码副本（orgcode.txt）封给该证书。
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using UsbKeyStubs;
using ValviRa.Windows.CommonClass.JudgeEncryptCert;

namespace NorvobexService
{
    /// <summary>
    /// 按数据目录作答 UpdateGSXX（营业执照）和 UpdateJGDM（组织机构代码副本）
    /// </summary>
    public class NorvobexHandler
    {
        private static readonly string[] CaTypes = { "NETCA", "GDCA", "SZCA", "BJCA" };
        private readonly string dataDir;

        public NorvobexHandler(string dataDir)
        {
            this.dataDir = dataDir;
        }

        #region 作答
        /// <summary>
        /// 检查用户名、CA 类型、加密证书和机构，Key 中已是最新数据时回答无需更新，否则返回封给该证书的数据
        /// </summary>
        public string Handle(string operation, string userName, string calx, string encCert, string signData, string natureData)
        {
            bool isLic = operation == "UpdateGSXX";
            if (!isLic && operation != "UpdateJGDM")
            {
                throw new InvalidOperationException("不支持的操作：" + operation);
            }
            if (userName != "ODCFZ_USER")
            {
                return "接口发生异常";
            }
            if (Array.IndexOf(CaTypes, calx) < 0)
            {
                return "请输入正确的CALX参数";
            }
            X509Certificate2 cert = ReadCert(encCert);
            if (cert == null)
            {
                return string.IsNullOrWhiteSpace(encCert) ? "不是有效的加密证书" : "加密证书有误";
            }
            if (!JudgeCert.isEncryptCert(encCert))
            {
                return "不是有效的加密证书";
            }
            string orgDir = FindOrganisation(cert);
            if (orgDir == null)
            {
                return "代码库中未获取到该机构信息";
            }
            string licence = ReadText(Path.Combine(orgDir, "licence.xml"));
            string record = ReadText(Path.Combine(orgDir, "orgcode.txt"));
            if (isLic && licence == null)
            {
                return "未获取到执照信息.";
            }
            if (!isLic && record == null)
            {
                return "代码库中未获取到该机构信息";
            }
            if (HoldsCurrent(isLic ? LicenceValues(licence) : RecordValues(record), signData, natureData))
            {
                return isLic ? "无需更新营业执照信息" : "无需更新组织机构代码副本";
            }
            return SealFor(calx, encCert, isLic, licence, record);
        }

        /// <summary>
        /// 按各厂商写入 Key 的方式封装：
        /// NETCA 为信封字节的 Base64，信封内是数据的 Base64；GDCA 为信封，信封内是 Key 存放的字节（副本中“:”为 0x01、换行为 0x10）；
        /// SZCA 为信封，信封内是数据的 Base64；BJCA 为信封，信封内是“执照 + 0x10 + 副本”的 Base64
        /// </summary>
        private static string SealFor(string calx, string encCert, bool isLic, string licence, string record)
        {
            Encoding ascii = Encoding.ASCII;
            string text = isLic ? licence : record;
            switch (calx)
            {
                case "NETCA":
                    return Convert.ToBase64String(Envelope.ToBytes(Envelope.Seal(encCert, ascii.GetBytes(Base64(text)))));
                case "GDCA":
                    if (!isLic)
                    {
                        text = text.Replace("\r", "").Replace(':', '\x01').Replace('\n', '\x10');
                    }
                    return Envelope.Seal(encCert, Encoding.UTF8.GetBytes(text));
                case "SZCA":
                    return Envelope.Seal(encCert, ascii.GetBytes(Base64(text)));
                default:
                    return Envelope.Seal(encCert, ascii.GetBytes(Base64((licence ?? "") + "\x10" + (record ?? ""))));
            }
        }
        #endregion

        #region 证书和机构
        /// <summary>
        /// PEM 或 Base64 的证书；读不出时为 null
        /// </summary>
        private static X509Certificate2 ReadCert(string encCert)
        {
            try
            {
                return new X509Certificate2(Convert.FromBase64String(Regex.Replace(encCert, "-----[A-Z ]+-----|\\s", "")));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 证书主题中的 OU（统一社会信用代码或注册号）对应的机构目录；没有时为 null
        /// </summary>
        private string FindOrganisation(X509Certificate2 cert)
        {
            foreach (Match m in Regex.Matches(cert.Subject, "(?:^|,)\\s*OU=([^,]+)"))
            {
                string code = m.Groups[1].Value.Trim();
                if (code.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && code != "." && code != ".."
                    && Directory.Exists(Path.Combine(dataDir, code)))
                {
                    return Path.Combine(dataDir, code);
                }
            }
            return null;
        }
        #endregion

        #region 数据比较
        /// <summary>
        /// 客户端送来的签名数据或原文（原样或 Base64 解开后）含有当前数据的全部字段值时，Key 中已是最新数据
        /// </summary>
        private static bool HoldsCurrent(List<string> values, string signData, string natureData)
        {
            if (values.Count == 0)
            {
                return false;
            }
            foreach (string sent in new[] { signData, natureData })
            {
                if (string.IsNullOrEmpty(sent))
                {
                    continue;
                }
                foreach (string text in new[] { sent, FromBase64(sent) })
                {
                    if (text != null && values.TrueForAll(v => text.Contains(v)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 执照 BaseInfo 中非空的字段值
        /// </summary>
        private static List<string> LicenceValues(string licence)
        {
            List<string> values = new List<string>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(licence);
            foreach (XmlNode node in doc.SelectNodes("/BusinessLicence/BaseInfo/*"))
            {
                if (node.InnerText.Trim() != "")
                {
                    values.Add(node.InnerText.Trim());
                }
            }
            return values;
        }

        /// <summary>
        /// 副本每行“字段名:值”中非空的值
        /// </summary>
        private static List<string> RecordValues(string record)
        {
            List<string> values = new List<string>();
            foreach (string line in record.Split('\n'))
            {
                int i = line.IndexOf(':');
                if (i > 0 && line.Substring(i + 1).Trim() != "")
                {
                    values.Add(line.Substring(i + 1).Trim());
                }
            }
            return values;
        }

        private static string FromBase64(string s)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(s.Trim().TrimEnd('\0')));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// 数据文件的文本（UTF-8，去掉末尾换行）；文件不存在时为 null
        /// </summary>
        private static string ReadText(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8).TrimEnd('\r', '\n') : null;
        }
        #endregion
    }
}
