/*
 * Routes certificate install and removal requests, keyed by a vendor string, to the matching
 * wrapper class, and holds a private parser that extracts a registration code from licence XML.
 * The two void methods discard whatever the wrappers return, while AddCertToIEStore1 passes back
 * the GDCA and SZCA results as an int. Their catch blocks only rethrow, so exceptions from the
 * wrappers reach the caller unchanged. GetUSCI walks a BusinessLicence document and returns null,
 * or whatever it had found so far, whenever the XML does not match the shape it expects.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using ValviRa.Windows.COM.NETCA;
using ValviRa.Windows.COM.GDCA;
using ValviRa.Windows.COM.SZCA;

namespace ValviRa.Windows.COM
{
    public class CommonClass_COM
    {
        /// <summary>
        /// IE导入证书
        /// </summary>
        /// <param name="norvobexType"></param>
        public static void AddCertToIEStore(string norvobexType)
        {
            try
            {
                // The switch compares strings exactly, so a key such as "gdca" matches no case and
                // nothing is registered.
                switch (norvobexType)
                {
                    case "NETCA":
                        NETCA_Com.RegNetcaCerts();
                        break;
                    case "GDCA":
                        GDCA_Com.RegGdca();
                        break;
                    case "SZCA":
                        SZCA_Com.AddCertToIEStore();
                        break;
                    // For an unrecognised norvobexType this method returns silently, with no error
                    // raised.
                    default: 
                        break;
                }
                return;
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// IE导入证书返回导入结果
        /// </summary>
        public static int AddCertToIEStore1(string norvobexType)
        {
            // -1 is what a key matching no case returns; for "GDCA" the result is RegGdca's native
            // code, which GDCA_Com treats as success when 0.
            int result=-1;
            try
            {
                switch (norvobexType)
                {
                    case "NETCA":
                        NETCA_Com.RegNetcaCerts();
                        break;
                    case "GDCA":
                        result = GDCA_Com.RegGdca();
                        break;
                    case "SZCA":
                        result = -5;
                        result = SZCA_Com.AddCertToIEStore();
                        break;
                    default:
                        break;
                }

            }
            catch
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// IE删除证书
        /// </summary>
        /// <param name="norvobexType"></param>
        public static void RemoveCertFromIEStore(string norvobexType)
        {
            try
            {
                // Uses the same exact keys as AddCertToIEStore; the value returned by UnRegGdca is
                // dropped.
                switch (norvobexType)
                {
                    case "NETCA":
                        NETCA_Com.UnRegNetcaCerts();
                        break;
                    case "GDCA":
                        GDCA_Com.UnRegGdca();
                        break;
                    case "SZCA":
                        SZCA_Com.RemoveCertFromIEStore();
                        break;
                    default:
                        break;
                }
                return;
            }
            catch
            {
                throw;
            }
        }


        private static string GetUSCI(string licInfo)
        {
            string USCI = null;
            string USCIcode = null;

            try
            {
                XmlDocument xd = new XmlDocument();
                xd.LoadXml(licInfo);
                // SelectSingleNode with this name matches only a root element called
                // BusinessLicence; any other root gives null, and reading its ChildNodes throws a
                // NullReferenceException that the catch turns into a null result.
                XmlNode xn = xd.SelectSingleNode("BusinessLicence");

                XmlNodeList xnl = xn.ChildNodes;

                foreach (XmlNode current in xnl)
	                {
                        if (current.Name == "BaseInfo")
                        {
                            XmlNodeList xnl2 = current.ChildNodes;
                            // xnl2[0] is the first child of BaseInfo whatever its name; an empty
                            // BaseInfo makes the indexer return null and the following InnerText
                            // throw, ending in the catch.
                            if (ValviRa.Windows.CommonClass.ComClass.IsSBC(xnl2[0].InnerText))
                            {
                                USCIcode = ValviRa.Windows.CommonClass.ComClass.ToDBC(xnl2[0].InnerText);
                            }
                            else
                            {
                                USCIcode = xnl2[0].InnerText;
                            }

                            // A code shorter than 8 characters is its own prefix; it is not 18
                            // characters long, so the USCI element below is used.
                            string preUSCI = USCIcode.Trim().Length < 8 ? USCIcode.Trim() : USCIcode.Trim().Substring(0, 8);

                            // An 18-character trimmed code whose first eight characters are
                            // 91440300 or 92440300 is returned itself, and every other code falls
                            // back to the USCI element. For example, an 18-character code starting
                            // 92440300 is kept, while a 15-character code leads to the USCI
                            // search.
                            if (USCIcode.Trim().Length == 18)
                            {
                                if (preUSCI == "91440300" || preUSCI == "92440300")
                                {
                                    USCI = USCIcode.Trim();
                                }
                                else
                                {
                                    foreach (XmlNode xn2 in xnl2)
                                    {
                                        // The cast throws InvalidCastException for a non-element
                                        // child such as a text or comment node, so such a BaseInfo
                                        // ends the walk through the catch.
                                        XmlElement xe2 = (XmlElement)xn2;
                                        if (xe2.Name == "USCI")
                                        {
                                            // When several USCI elements exist, the last one's
                                            // text wins, and it is not trimmed, unlike the code
                                            // taken directly.
                                            USCI = xe2.InnerText;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (XmlNode xn2 in xnl2)
                                {
                                    XmlElement xe2 = (XmlElement)xn2;
                                    if (xe2.Name == "USCI")
                                    {
                                        USCI = xe2.InnerText;
                                    }
                                }
                            }
                        }
	                }
               
            }
            catch (Exception)
            {
                // Returns whatever USCI held before the exception, so a partly walked document can
                // still yield a value found in an earlier BaseInfo.
                return USCI;
            }
            return USCI;
        }
    }
}
