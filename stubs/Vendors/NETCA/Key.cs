// 替身：NETCA 代码证 COM 组件（NETCA_CODECARDCOMLib.Key）的替代，读写 USBKEY_DIR 下 NETCA-<序号> 目录中的
// 执照（licence.xml）和组织机构代码记录（orgcode.txt）。
using System;
using System.Runtime.InteropServices;
using System.Text;
using UsbKeyStubs;

namespace NETCA_CODECARDCOMLib
{
    /// <summary>
    /// NETCA 代码证组件
    /// </summary>
    public class Key : IKey
    {
        /// <summary>未连接 Key 时组件返回的错误码</summary>
        private const int ErrNoKey = unchecked((int)0x8004663B);

        private string serialFilter;
        private KeyFolder key;
        private bool login;

        public void NETCA_SetOption(NETCA_OPTION option, string value)
        {
            if (option == NETCA_OPTION.NETCA_OPTION_CONNECT_KEYSN)
            {
                serialFilter = value;
            }
        }

        /// <summary>连接 Key；LOGININ 时校验 PIN，错误时返回 false</summary>
        public bool NETCA_ConnectKey(LOGINTYPE loginType, string pin)
        {
            key = KeyFolder.First("NETCA", serialFilter);
            login = false;
            if (key == null)
            {
                return false;
            }
            if (loginType == LOGINTYPE.NETCA_LOGINTYPE_LOGININ)
            {
                if (key.CheckPin(pin) >= 0)
                {
                    key = null;
                    return false;
                }
                login = true;
            }
            return true;
        }

        public void NETCA_DisConnectKey()
        {
            key = null;
            login = false;
        }

        private KeyFolder Connected()
        {
            if (key == null || !key.Present)
            {
                throw new COMException("未找到 Key", ErrNoKey);
            }
            return key;
        }

        /// <summary>执照（版本 4）放在 licence.xml，其余版本为组织机构代码记录 orgcode.txt</summary>
        private static string FileOf(CODECARDFILEVERSION version)
        {
            return version == CODECARDFILEVERSION.NETCA_BUSINESSLICENSEFILEVERSION_V1 ? KeyFolder.LicenceFile : KeyFolder.OrgCodeFile;
        }

        public string NETCA_ReadCodeCardString(CODECARDTYPE type)
        {
            return Connected().ReadText(KeyFolder.OrgCodeFile) ?? "";
        }

        public string NETCA_ReadCodeCardString2(CODECARDFILEVERSION fileVersion)
        {
            return Connected().ReadText(FileOf(fileVersion)) ?? "";
        }

        /// <summary>签名数据（P7b）：所存文本的 Base64</summary>
        public string NETCA_ReadCodeCardP7b(CODECARDFILEVERSION fileVersion)
        {
            string text = Connected().ReadText(FileOf(fileVersion));
            return text == null ? "" : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>写入签名数据（所存文本的 Base64）；需要已登录</summary>
        public bool NETCA_WriteCodeCardP7b2(string codeCardP7b, CODECARDFILEVERSION fileVersion)
        {
            KeyFolder k = Connected();
            if (!login && !k.LoggedIn)
            {
                return false;
            }
            string text;
            try
            {
                text = Encoding.UTF8.GetString(Convert.FromBase64String(codeCardP7b.Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
            if (text.Trim() == "")
            {
                return false;
            }
            k.WriteText(FileOf(fileVersion), text);
            return true;
        }
    }
}
