/*
 * Turns XML text into data objects. Two readers fill a licenseData from a BusinessLicence
 * document, the second choosing USCI from either the registration number or the USCI element, and
 * a third fills a NORVOBEXCopyData from an OrgCode document by child position. The license readers
 * match BaseInfo children by element name, so order does not matter and unknown names are skipped,
 * while the OrgCode reader relies only on order. Each call replaces the matching static field,
 * which all instances share, and returns that same object. Any parsing failure is caught, shown in
 * a message box, and turned into a null result.
 */
using System;
using System.Xml;
using ValviRa.Windows.DataClass.DataAttributeClass;
using System.Windows.Forms;
using System.Reflection;
using ValviRa.Windows.CommonClass;

namespace ValviRa.Windows.CommonClass
{
    public class ReadXML
    {
        private static string CurrentAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// Shared by every ReadXML instance and both license readers; each call binds a fresh
        /// object here before parsing, so an object returned earlier is not altered by a later
        /// call.
        /// </summary>
        private static licenseData licdata = null;
        /// <summary>
        /// Holds the latest OrgCode result and is rebound to a new object on each
        /// GetNORVOBEXCopyXML call.
        /// </summary>
        private static NORVOBEXCopyData odcdata = null;

        public ReadXML()
        {
        }

        #region 读取营业执照XML
        /// <summary>
        /// 读取营业执照XML
        /// </summary>
        /// <returns></returns>
        public licenseData GetLicenseXML(string xmlStr)
        {
            // Created before the try, so after a failure the field still holds a partly filled
            // object even though null is returned.
            licdata = new licenseData();
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the text
                // refers to.
                doc.XmlResolver = null;
                doc.LoadXml(xmlStr);
                // The root element must be named BusinessLicence exactly; otherwise xn is null,
                // the next line throws, and the catch returns null.
                XmlNode xn = doc.SelectSingleNode("BusinessLicence");
                XmlNodeList xnl = xn.ChildNodes;
                foreach (XmlNode xmlnode in xnl)
                {
                    // Only BaseInfo and Signature children are read; any other top-level element
                    // is passed over.
                    if (xmlnode.Name == "BaseInfo")
                    {
                        XmlNodeList baseinfolist = xmlnode.ChildNodes;
                        foreach (XmlNode node in baseinfolist)
                        {
                            // The cast throws for any non-element child such as a comment or text,
                            // which ends the whole parse through the catch, so BaseInfo must hold
                            // only elements. If a name appears twice, the later value wins.
                            XmlElement element = (XmlElement)node;//将子节点类型转换为XmlElement类型                
                            if (element.Name == "EntRegNO")
                            {
                                // Only EntRegNO and Addr go through ComClass.IsSBC; when it
                                // reports true, the ComClass.ToDBC result is stored instead of the
                                // raw text.
                                if (ComClass.IsSBC(element.InnerText))
                                {
                                    licdata.EntRegNO = ComClass.ToDBC(element.InnerText);
                                }
                                else
                                {
                                    licdata.EntRegNO = element.InnerText;
                                }
                            }
                            else if (element.Name == "EntName") { licdata.EntName = element.InnerText; }
                            else if (element.Name == "Addr")
                            {
                                if (ComClass.IsSBC(element.InnerText))
                                {
                                    licdata.Addr = ComClass.ToDBC(element.InnerText);
                                }
                                else
                                {
                                    licdata.Addr = element.InnerText;
                                }
                            }
                            else if (element.Name == "LeRepName") { licdata.LeRepName = element.InnerText; }
                            else if (element.Name == "RegCap") { licdata.RegCap = element.InnerText; }
                            else if (element.Name == "PaiclupCap") { licdata.PaiclupCap = element.InnerText; }
                            else if (element.Name == "CurrencyCode") { licdata.CurrencyCode = element.InnerText; }
                            else if (element.Name == "EntTypeCode2") { licdata.EntTypeCode2 = element.InnerText; }
                            else if (element.Name == "EntTypeCode") { licdata.EntTypeCode = element.InnerText; }
                            else if (element.Name == "CompFormCode") { licdata.CompFormCode = element.InnerText; }
                            else if (element.Name == "EntTypeExt") { licdata.EntTypeExt = element.InnerText; }
                            else if (element.Name == "CBuItem") { licdata.CBuItem = element.InnerText; }
                            else if (element.Name == "OpFromDate") { licdata.OpFromDate = element.InnerText; }
                            else if (element.Name == "OpToDate") { licdata.OpToDate = element.InnerText; }
                            else if (element.Name == "EstDate") { licdata.EstDate = element.InnerText; }
                            else if (element.Name == "RegOrgCode") { licdata.RegOrgCode = element.InnerText; }
                            else if (element.Name == "AuthDate") { licdata.AuthDate = element.InnerText; }
                            else if (element.Name == "LicExpDate") { licdata.LicExpDate = element.InnerText; }
                            else if (element.Name == "BizMethod") { licdata.BizMethod = element.InnerText; }
                            else if (element.Name == "EntStatusCode") { licdata.EntStatusCode = element.InnerText; }
                            else if (element.Name == "ParentEnt") { licdata.ParentEnt = element.InnerText; }
                            else if (element.Name == "AddrOfHeadOffice") { licdata.AddrOfHeadOffice = element.InnerText; }
                            else if (element.Name == "AnnualCheckup") { licdata.AnnualCheckup = element.InnerText; }
                            else if (element.Name == "USCI") { licdata.USCI = element.InnerText; }
                            else if (element.Name == "BARCODESINFO") { licdata.BARCODESINFO = element.InnerText; }
                            else if (element.Name == "ZTNBRQ") { licdata.ZTNBRQ = element.InnerText; }
                            else if (element.Name == "ZTYCZT") { licdata.ZTYCZT = element.InnerText; }
                            else if (element.Name == "ZTYCRQ") { licdata.ZTYCRQ = element.InnerText; }
                            else if (element.Name == "ZZQFRQ") { licdata.ZZQFRQ = element.InnerText; }
                        }
                    }
                    // A node can match only one of the two names. Of the Signature children, only
                    // SignatureValue is kept, and the same cast rule applies to them.
                    if (xmlnode.Name == "Signature")
                    {
                        XmlNodeList signaturelist = xmlnode.ChildNodes;
                        foreach (XmlNode node in signaturelist)
                        {
                            XmlElement element = (XmlElement)node;//将子节点类型转换为XmlElement类型
                            if (element.Name == "SignatureValue")
                            {
                                licdata.SignatureValue = element.InnerText;
                            }
                        }
                    }
                }
                // Fields whose elements were absent stay as the new licenseData set them.
                return licdata;
            }
            catch (Exception ex)
            {
                // The exception itself is discarded; callers get only null and must check for it.
                MessageBox.Show("读取营业执照字符串出错！");
                return null;
            }
        }
        #endregion

        #region 读取新业执照XML（垂直版）
        /// <summary>
        /// 垂直版XML
        /// </summary>
        /// <param name="xmlStr"></param>
        /// <returns></returns>
        public licenseData GetVertLicenseXML(string xmlStr)
        {
            // Uses the same BaseInfo mapping as GetLicenseXML, except that USCI is chosen after
            // the loop, and neither Signature nor ZZQFRQ is read.
            licdata = new licenseData();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xmlStr);
                XmlNode xn = doc.SelectSingleNode("BusinessLicence");
                XmlNodeList xnl = xn.ChildNodes;
                // Holds the USCI element text until the loop ends, since EntRegNO may come after
                // it in the document; it stays null if there is no USCI element.
                string USCIStr = null;
                foreach (XmlNode xmlnode in xnl)
                {
                    if (xmlnode.Name == "BaseInfo")
                    {
                        XmlNodeList baseinfolist = xmlnode.ChildNodes;
                        foreach (XmlNode node in baseinfolist)
                        {
                            XmlElement element = (XmlElement)node;//将子节点类型转换为XmlElement类型                
                            if (element.Name == "EntRegNO")
                            {
                                if (ComClass.IsSBC(element.InnerText))
                                {
                                    licdata.EntRegNO = ComClass.ToDBC(element.InnerText);
                                }
                                else
                                {
                                    licdata.EntRegNO = element.InnerText;
                                }
                            }
                            else if (element.Name == "EntName") { licdata.EntName = element.InnerText; }
                            else if (element.Name == "Addr")
                            {
                                if (ComClass.IsSBC(element.InnerText))
                                {
                                    licdata.Addr = ComClass.ToDBC(element.InnerText);
                                }
                                else
                                {
                                    licdata.Addr = element.InnerText;
                                }
                            }
                            else if (element.Name == "LeRepName") { licdata.LeRepName = element.InnerText; }
                            else if (element.Name == "RegCap") { licdata.RegCap = element.InnerText; }
                            else if (element.Name == "PaiclupCap") { licdata.PaiclupCap = element.InnerText; }
                            else if (element.Name == "CurrencyCode") { licdata.CurrencyCode = element.InnerText; }
                            else if (element.Name == "EntTypeCode2") { licdata.EntTypeCode2 = element.InnerText; }
                            else if (element.Name == "EntTypeCode") { licdata.EntTypeCode = element.InnerText; }
                            else if (element.Name == "CompFormCode") { licdata.CompFormCode = element.InnerText; }
                            else if (element.Name == "EntTypeExt") { licdata.EntTypeExt = element.InnerText; }
                            else if (element.Name == "CBuItem") { licdata.CBuItem = element.InnerText; }
                            else if (element.Name == "OpFromDate") { licdata.OpFromDate = element.InnerText; }
                            else if (element.Name == "OpToDate") { licdata.OpToDate = element.InnerText; }
                            else if (element.Name == "EstDate") { licdata.EstDate = element.InnerText; }
                            else if (element.Name == "RegOrgCode") { licdata.RegOrgCode = element.InnerText; }
                            else if (element.Name == "AuthDate") { licdata.AuthDate = element.InnerText; }
                            else if (element.Name == "LicExpDate") { licdata.LicExpDate = element.InnerText; }
                            else if (element.Name == "BizMethod") { licdata.BizMethod = element.InnerText; }
                            else if (element.Name == "EntStatusCode") { licdata.EntStatusCode = element.InnerText; }
                            else if (element.Name == "ParentEnt") { licdata.ParentEnt = element.InnerText; }
                            else if (element.Name == "AddrOfHeadOffice") { licdata.AddrOfHeadOffice = element.InnerText; }
                            else if (element.Name == "AnnualCheckup") { licdata.AnnualCheckup = element.InnerText; }
                            else if (element.Name == "USCI")
                            {
                                // Not stored directly; the block after the loop decides whether
                                // this text or the registration number becomes USCI.
                                USCIStr = element.InnerText;
                            }
                            else if (element.Name == "BARCODESINFO") { licdata.BARCODESINFO = element.InnerText; }
                            else if (element.Name == "ZTNBRQ") { licdata.ZTNBRQ = element.InnerText; }
                            else if (element.Name == "ZTYCZT") { licdata.ZTYCZT = element.InnerText; }
                            else if (element.Name == "ZTYCRQ") { licdata.ZTYCRQ = element.InnerText; }
                        }
                        // Taken before the length check, so EntRegNO must be present and at least
                        // 8 characters after trimming; otherwise Trim or Substring throws and the
                        // catch returns null. This runs once per BaseInfo element, and without a
                        // BaseInfo element USCI is never set.
                        string regNoPrefix = licdata.EntRegNO.Trim().Substring(0, 8);
                        // Example: a trimmed EntRegNO of 18 characters starting with 91440300 or
                        // 92440300 becomes USCI itself. An 18-character number with another
                        // prefix, or a 15-character one, leaves USCI as the USCI element text.
                        // Program makes the same prefix test to choose RectangleLicense.
                        if (licdata.EntRegNO.Trim().Length == 18)
                        {
                            if (regNoPrefix == "91440300" || regNoPrefix == "92440300")
                            {
                                licdata.USCI = licdata.EntRegNO.Trim();
                            }
                            else
                            {
                                licdata.USCI = USCIStr;
                            }
                        }
                        else
                        {
                            licdata.USCI = USCIStr;
                        }

                    }
                }
                // Returns the shared static object, as GetLicenseXML does.
                return licdata;
            }
            catch (Exception ex)
            {
                // Shows only the fixed text; the caller receives null.
                MessageBox.Show("读取营业执照字符串出错！");
                return null;
            }
        }
        #endregion

        #region 读取组织机构代码证件XML
        /// <summary>
        /// 读取组织机构代码证件XML
        /// </summary>
        /// <returns></returns>
        public NORVOBEXCopyData GetNORVOBEXCopyXML(string xmlStr)
        {
            // Values are taken purely by position, not by element name, so the OrgCode children
            // must come in exactly this order.
            odcdata = new NORVOBEXCopyData();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xmlStr);
                // The root must be named OrgCode; if it is missing, xn is null, the next line
                // throws, and the catch returns null.
                XmlNode xn = doc.SelectSingleNode("OrgCode");
                XmlNodeList xnl = xn.ChildNodes;
                // Comments and other non-whitespace nodes count as children and shift every later
                // index. With fewer than 46 children, the indexer yields null at the first missing
                // index, InnerText throws, and the catch returns null; children past index 45 are
                // ignored.
                odcdata.JGDM = xnl[0].InnerText;
                odcdata.JGMC = xnl[1].InnerText;
                odcdata.JGDZ = xnl[2].InnerText;
                odcdata.JGLXDM = xnl[3].InnerText;
                odcdata.JGLX = xnl[4].InnerText;
                odcdata.BFDWMC = xnl[5].InnerText;
                odcdata.BFDWDM = xnl[6].InnerText;
                odcdata.BZRQ = xnl[7].InnerText;
                odcdata.ZFRQ = xnl[8].InnerText;
                odcdata.FDDBR = xnl[9].InnerText;
                odcdata.ZJLXDM = xnl[10].InnerText;
                odcdata.ZJLX = xnl[11].InnerText;
                odcdata.FDDBRID = xnl[12].InnerText;
                odcdata.JJLXDM = xnl[13].InnerText;
                odcdata.JJLX = xnl[14].InnerText;
                odcdata.JJHYDM = xnl[15].InnerText;
                odcdata.JJHY = xnl[16].InnerText;
                odcdata.JYFW = xnl[17].InnerText;
                odcdata.ZGRS = xnl[18].InnerText;
                odcdata.ZGDM = xnl[19].InnerText;
                odcdata.ZGMC = xnl[20].InnerText;
                odcdata.ZCZJ = xnl[21].InnerText;
                odcdata.HBZLDM = xnl[22].InnerText;
                odcdata.HBZL = xnl[23].InnerText;
                odcdata.XZQH = xnl[24].InnerText;
                odcdata.XZQHMC = xnl[25].InnerText;
                odcdata.YZBM = xnl[26].InnerText;
                odcdata.DHHM = xnl[27].InnerText;
                odcdata.PZJGDM = xnl[28].InnerText;
                odcdata.PZJGMC = xnl[29].InnerText;
                odcdata.PZWH = xnl[30].InnerText;
                odcdata.WFTZGBDM = xnl[31].InnerText;
                odcdata.WFTZGB = xnl[32].InnerText;
                odcdata.ZYCP1 = xnl[33].InnerText;
                odcdata.ZYCP2 = xnl[34].InnerText;
                odcdata.ZYCP3 = xnl[35].InnerText;
                odcdata.NJRQ = xnl[36].InnerText;
                odcdata.NJQX = xnl[37].InnerText;
                odcdata.ZZRQ = xnl[38].InnerText;
                odcdata.N_JJLXDM = xnl[39].InnerText;
                odcdata.N_JJLX = xnl[40].InnerText;
                odcdata.N_JJHYDM = xnl[41].InnerText;
                odcdata.N_JJHY = xnl[42].InnerText;
                odcdata.ZCRQ = xnl[43].InnerText;
                odcdata.JYQX = xnl[44].InnerText;
                // Index 45 is the last one read, so a complete document has at least 46 children
                // under OrgCode.
                odcdata.ZSLSH = xnl[45].InnerText;
            }
            catch (Exception ex)
            {
                // Unlike the license readers, this shows the exception's own message before
                // returning null.
                MessageBox.Show(ex.Message);
                return null;
            }
            // Reached only when all 46 assignments succeed.
            return odcdata;
        }
        #endregion

    }
}
