// 替身：BJCA 代码证 COM 控件（BJCAODCOMLib.BJCAODC）的替代，读写 USBKEY_DIR 下 BJCA-<序号> 目录中的
// 证书、执照（扩展信息 1）和组织机构代码记录（扩展信息 2）。
using System;
using System.IO;
using System.Text;
using UsbKeyStubs;

namespace BJCAODCOMLib
{
    /// <summary>
    /// BJCA 代码证控件
    /// </summary>
    public class BJCAODC
    {
        /// <summary>错误码：0 成功，1 无 Key，2 PIN 错误，3 未登录，4 数据错误，5 信封不属于本 Key</summary>
        private int lastErr;

        private KeyFolder Key()
        {
            KeyFolder key = KeyFolder.First("BJCA");
            lastErr = key == null ? 1 : 0;
            return key;
        }

        private static string FileOf(int infoType)
        {
            return infoType == 1 ? KeyFolder.LicenceFile : KeyFolder.OrgCodeFile;
        }

        public bool SZODC_CheckDeviceExist()
        {
            return Key() != null;
        }

        /// <summary>读用户证书：1 加密证书，2 签名证书（PEM）</summary>
        public string SZODC_ReadUserCert(int certType)
        {
            KeyFolder key = Key();
            return key == null ? "" : key.CertPem(certType == 1) ?? "";
        }

        /// <summary>查看证书文件：文件存在且为证书时成功</summary>
        public bool SZODC_ViewCertDetails(string certPath)
        {
            try
            {
                new System.Security.Cryptography.X509Certificates.X509Certificate2(certPath);
                return true;
            }
            catch (Exception)
            {
                lastErr = 4;
                return false;
            }
        }

        /// <summary>把证书导出到文件（1 加密证书，2 签名证书）</summary>
        public bool SZODC_ExportCertToFile(int type, string certPath)
        {
            KeyFolder key = Key();
            if (key == null)
            {
                return false;
            }
            File.WriteAllText(certPath, key.CertPem(type == 1));
            return true;
        }

        public string SZODC_ReadExtInfo(int infoType)
        {
            KeyFolder key = Key();
            return key == null ? "" : key.ReadText(FileOf(infoType)) ?? "";
        }

        /// <summary>扩展信息的签名数据：所存文本的 Base64</summary>
        public string SZODC_ReadExtSignInfo(int infoType)
        {
            string text = SZODC_ReadExtInfo(infoType);
            return text == "" ? "" : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>写扩展信息（1 执照，2 组织机构代码记录）；需要已登录。写入的是 "数据&amp;&amp;&amp;签名" 时只存数据，签名读出时由数据重新得出</summary>
        public bool SZODC_WriteExtInfo(int infoType, string info)
        {
            KeyFolder key = Key();
            if (key == null)
            {
                return false;
            }
            if (!key.LoggedIn)
            {
                lastErr = 3;
                return false;
            }
            int sep = (info ?? "").IndexOf("&&&");
            if (sep >= 0)
            {
                info = info.Substring(0, sep);
            }
            if (string.IsNullOrEmpty(info))
            {
                lastErr = 4;
                return false;
            }
            key.WriteText(FileOf(infoType), info);
            return true;
        }

        public bool SZODC_ChangeUserPIN(string oldPin, string newPin)
        {
            KeyFolder key = Key();
            if (key == null)
            {
                return false;
            }
            if (key.ChangePin(oldPin, newPin) >= 0)
            {
                lastErr = 2;
                return false;
            }
            return true;
        }

        /// <summary>证书更新：替身中 Key 在即成功</summary>
        public bool SZODC_UpdateCert()
        {
            return Key() != null;
        }

        public bool SZODC_CheckUserPIN(string pin)
        {
            KeyFolder key = Key();
            if (key == null)
            {
                return false;
            }
            if (key.CheckPin(pin) >= 0)
            {
                lastErr = 2;
                return false;
            }
            return true;
        }

        public int SZODC_GetLastErrCode()
        {
            return lastErr;
        }

        /// <summary>用本 Key 的加密证书打开信封；需要已登录</summary>
        public string SZODC_EnvelopDecrypt(string envelope)
        {
            KeyFolder key = Key();
            if (key == null)
            {
                return "";
            }
            if (!key.LoggedIn)
            {
                lastErr = 3;
                return "";
            }
            byte[] data = key.OpenEnvelope(envelope ?? "");
            if (data == null)
            {
                lastErr = 5;
                return "";
            }
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>把数据封给给定的加密证书</summary>
        public string SZODC_EnvelopEncrypt(string encCert, string data)
        {
            return Envelope.Seal(encCert, Encoding.UTF8.GetBytes(data ?? ""));
        }
    }
}
