/*
 * Turns a text record of name:value lines into a fixed-shape OrgCode XML string. It emits the 46
 * known fields in a set order, whatever order or subset the input contains.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace ValviRa.Windows.COM
{
    /// <summary>
    /// 组织机构代码记录（每行 名称:值）转为 OrgCode XML
    /// </summary>
    public static class StringToXmlClass
    {
        /// <summary>
        /// OrgCode 的 46 个子元素，顺序与 ReadXML.GetNORVOBEXCopyXML 读取的顺序相同
        /// </summary>
        private static readonly string[] Fields =
        {
            "JGDM", "JGMC", "JGDZ", "JGLXDM", "JGLX", "BFDWMC", "BFDWDM", "BZRQ", "ZFRQ", "FDDBR",
            "ZJLXDM", "ZJLX", "FDDBRID", "JJLXDM", "JJLX", "JJHYDM", "JJHY", "JYFW", "ZGRS", "ZGDM",
            "ZGMC", "ZCZJ", "HBZLDM", "HBZL", "XZQH", "XZQHMC", "YZBM", "DHHM", "PZJGDM", "PZJGMC",
            "PZWH", "WFTZGBDM", "WFTZGB", "ZYCP1", "ZYCP2", "ZYCP3", "NJRQ", "NJQX", "ZZRQ", "N_JJLXDM",
            "N_JJLX", "N_JJHYDM", "N_JJHY", "ZCRQ", "JYQX", "ZSLSH"
        };

        /// <summary>
        /// 把 Key 中的组织机构代码记录（每行 名称:值）转为 &lt;OrgCode&gt;，缺少的字段为空元素，未知的名称忽略
        /// </summary>
        public static string ConvertStringToXml(string s)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            // NUL characters are removed and lines are split on \n, then \r and spaces are
            // trimmed, so CRLF and LF input parse alike.
            foreach (string raw in s.Replace("\0", "").Split('\n'))
            {
                string line = raw.Trim('\r', ' ');
                int colon = line.IndexOf(':');
                // colon > 0 skips lines with no colon or an empty name. Splitting at the first
                // colon keeps later colons, so DHHM:020:123 gives the value 020:123. A repeated
                // name keeps its last value.
                if (colon > 0)
                {
                    values[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            StringBuilder xml = new StringBuilder("<OrgCode>");
            foreach (string name in Fields)
            {
                string value;
                values.TryGetValue(name, out value);
                // Missing fields yield empty elements such as <ZYCP2></ZYCP2>, and values are
                // XML-escaped.
                xml.Append("<").Append(name).Append(">").Append(SecurityElement.Escape(value ?? "")).Append("</").Append(name).Append(">");
            }
            return xml.Append("</OrgCode>").ToString();
        }
    }
}
