/*
 * Routes key reads by CA type string to four per-CA wrappers, returning "" for any other type.
 * getJGDM builds on GetCCCode: it parses the XML record with ReadXML and returns the organisation
 * code and name. It uses the sentinels "-1" (no record) and "-2" (unparseable record), which
 * FormMain tests for before showing the name.
 */
using System;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.COM.BJCA;
using ValviRa.Windows.COM.GDCA;
using ValviRa.Windows.COM.NETCA;
using ValviRa.Windows.COM.SZCA;
using ValviRa.Windows.DataClass.DataAttributeClass;

namespace ValviRa.Windows.MainForm
{
    /// <summary>
    /// 主程序公共方法：按 CA 类型读取 Key 中的执照、代码证记录和机构信息
    /// </summary>
    public static class CommonClass_MainForm
    {
        #region 读取 Key 中的数据
        /// <summary>
        /// 读取 Key 中的营业执照数据
        /// </summary>
        public static string GetBLCode(string caType, string deviceSN)
        {
            // The type string must match a case label exactly. Only the first case uses deviceSN;
            // the others read whatever key their wrapper finds.
            switch (caType)
            {
                case "NETCA":
                    return GetNetcaCerts.getBusinessLic(deviceSN);
                case "GDCA":
                    return GDCA_Com.GdcaGetBLCode();
                case "SZCA":
                    return SZCA_Com.GetBLCode();
                case "BJCA":
                    return BJCA_COM.GetBLCode();
                default:
                    return "";
            }
        }

        /// <summary>
        /// 读取 Key 中的组织机构代码证记录（XML）
        /// </summary>
        public static string GetCCCode(string caType, string deviceSN)
        {
            switch (caType)
            {
                case "NETCA":
                    return GetNetcaCerts.getCodeCard(deviceSN);
                case "GDCA":
                    return GDCA_Com.GdcaGetCCCode();
                case "SZCA":
                    return SZCA_Com.GetCCCode();
                case "BJCA":
                    return BJCA_COM.GetCCCode();
                default:
                    return "";
            }
        }

        /// <summary>
        /// 机构代码和机构名称：[0] 机构代码，[1] 机构名称；Key 中没有记录时都为 "-1"，记录无法解析时都为 "-2"
        /// </summary>
        public static string[] getJGDM(string caType, string deviceSN)
        {
            string ccCode = GetCCCode(caType, deviceSN);
            // An empty result and "-1" both mean the key holds no record, so both map to the same
            // sentinel.
            if (string.IsNullOrEmpty(ccCode) || ccCode == "-1")
            {
                return new string[] { "-1", "-1" };
            }
            NORVOBEXCopyData data = new ReadXML().GetNORVOBEXCopyXML(ccCode);
            // A null from the parser means the XML could not be read. This case is logged and
            // returned as "-2" so callers can tell it apart from a missing record.
            if (data == null)
            {
                LogHelper.WriteLog(typeof(CommonClass_MainForm), caType + "机构代码证记录无法解析");
                return new string[] { "-2", "-2" };
            }
            return new string[] { data.JGDM, data.JGMC };
        }
        #endregion

        #region 机构类型
        /// <summary>
        /// 只有企业类机构类型（企业法人、企业非法人）可以下载电子营业执照
        /// </summary>
        public static bool IsCanDownloadLicWithJGLX(string jglxdm)
        {
            // This is an exact string comparison, so values like "01" or " 1" are rejected.
            return jglxdm == "1" || jglxdm == "2";
        }
        #endregion
    }
}
