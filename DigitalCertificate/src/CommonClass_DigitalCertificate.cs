/*
 * Turns X.509 certificates from several certificate-authority sources into certificateData entries
 * and lays them out as a tree. Each getCertDetailInfo method reads one certificate and splits its
 * subject and issuer on commas to fill the entry's fields. It gets the certificate either from a
 * PEM-style string decoded with X509Certificate2 or from the SZCA COM calls. It then appends the
 * entry to the caller's collection, and on an exception it logs, shows a message box and adds
 * nothing. setTable turns a filled collection into an id/parent_id/text table with one root row,
 * and Bind_Tv walks that table recursively to fill a TreeNodeCollection.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Collections.ObjectModel;
using ValviRa.Windows.DataClass;
using DataAttributeClass = ValviRa.Windows.DataClass.DataAttributeClass;
namespace DigitalCertificate
{
    /// <summary>
    /// Holds only static helpers; the only state they share is the collection the caller passes in.
    /// </summary>
    public class CommonClass_DigitalCertificate
    {
        /// <summary>
        /// Adds one TreeNode per row whose parent column matches pid_val, then calls itself with
        /// that node's id as the new parent value, so the tree's depth follows the parent chain in
        /// the table. Example with setTable output: a first call with a null pid_val matches only
        /// the root row, whose Name is the root Guid. The nested call then adds every certificate
        /// row under it, and each certificate row gets a further call that matches nothing.
        /// </summary>
        public static void Bind_Tv(System.Data.DataTable dt, TreeNodeCollection tnc, string pid_val, string id, string pid, string text)
        {
            System.Data.DataView dv = new System.Data.DataView(dt);
            TreeNode tvNode;
            // A null or empty pid_val selects top-level rows with an IS NULL test; any other value
            // is quoted into the filter expression as a literal.
            dv.RowFilter = string.IsNullOrEmpty(pid_val) ? pid + " is null" : string.Format(pid + "='{0}'", pid_val);
            foreach (System.Data.DataRowView drv in dv)
            {
                tvNode = new TreeNode();
                tvNode.Name = drv[id].ToString();
                tvNode.Text = drv[text].ToString();
                tnc.Add(tvNode);
                // Recursion stops at a level whose filter matches no rows; each level builds its
                // own DataView over the same table.
                Bind_Tv(dt, tvNode.Nodes, tvNode.Name, id, pid, text);
            }
        }
        /// <summary>
        /// Builds a table shaped for Bind_Tv: one root row with a null parent_id, then one row per
        /// collection entry in collection order, each with a fresh Guid and the entry's ChildNode
        /// as text. An empty collection gives just the root row.
        /// </summary>
        public static DataTable setTable(System.Collections.ObjectModel.ObservableCollection<DataAttributeClass.certificateData> certdatalist)
        {
            DataTable tbl = new DataTable();
            tbl.Columns.Add(new DataColumn("id", typeof(Guid)));//节点Id
            tbl.Columns.Add(new DataColumn("parent_id", typeof(Guid)));//父节点Id
            tbl.Columns.Add(new DataColumn("text", typeof(string)));//节点文字
            DataRow dr = tbl.NewRow();
            // The root's Guid is kept in rootId so every certificate row below can reference it as
            // its parent.
            object rootId = dr[0] = Guid.NewGuid();
            // DBNull rather than a Guid marks the root, so that Bind_Tv's IS NULL filter finds it.
            dr[1] = DBNull.Value;
            dr[2] = "数字证书";
            tbl.Rows.Add(dr);
            for (int i = 0; i < certdatalist.Count; i++)
            {
                dr = tbl.NewRow();
                dr[0] = Guid.NewGuid();
                dr[1] = rootId;
                dr[2] = certdatalist[i].ChildNode;
                tbl.Rows.Add(dr);
            }            
            return tbl;
        }
        /// <summary>
        /// 获取证书详细信息 北京CA
        /// </summary>
        /// <param name="certStr">证书串(第一个参数)</param>
        /// <param name="length">证书串长度(第二个参数)</param>
        /// <param name="bSign">根据数据库的看 签名证书为 1  加密证书为  0 </param>
        public static void getCertDetailInfo_BJCA(string certStr, int length, int bSign, ObservableCollection<DataAttributeClass.certificateData> certdatalist)
        {
            // Delegates unchanged, so BJCA certificates go through the same PEM decoding, subject
            // parsing and error handling as NETCA.
            getCertDetailInfo_NETCA(certStr, length, bSign, certdatalist);
        }
        /// <summary>
        ///  获取证书详细信息 天威
        /// </summary>
        /// <param name="certStr">证书编码(第一个参数)</param>
        /// <param name="length">证书长度(第二个参数)</param>
        /// <param name="bSign">根据数据库的看 签名证书为 1  加密证书为  0 </param>
        public static void getCertDetailInfo_NETCA(string certStr, int length, int bSign, ObservableCollection<DataAttributeClass.certificateData> certdatalist)
        {
            try
            {
                string certType = null;
                DataAttributeClass.certificateData certdata = new DataAttributeClass.certificateData();
                string certText = certStr;
                // The type label comes from the external check on the raw text, before any
                // decoding.
                bool isEncrypt = ValviRa.Windows.CommonClass.JudgeEncryptCert.JudgeCert.isEncryptCert(certText);
                if (isEncrypt)
                {
                    certType = "加密证书";
                }
                else
                {
                    certType = "签名证书";
                }
                // Removing the PEM markers and CRLF pairs leaves the Base64 body, which is stored
                // as NodeContent and then decoded; text that is not valid Base64 throws
                // FormatException and lands in the catch block.
                certText = certText.Replace("-----END CERTIFICATE-----", "");
                certText = certText.Replace("-----BEGIN CERTIFICATE-----", "");
                certText = certText.Replace("\r\n", "");
                certdata.NodeContent = certText;
                byte[] binaryCert = Convert.FromBase64String(certText);
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(new System.Security.Cryptography.X509Certificates.X509Certificate(binaryCert));
                // Subject is a comma-separated list of relative names such as "CN=Example, O=Org,
                // C=CN". Each trimmed part is tested against every prefix, so one part can set
                // more than one field, and a later matching part overwrites an earlier one. The
                // value kept is everything after the first '='; for example "CN=Example" on a
                // signing certificate gives ChildNode "签名证书-Example".
                string[] subjectParts = cert.Subject.Split(',');
                foreach (string item in subjectParts)
                {
                    if (item.Trim().StartsWith("L"))
                    {
                        certdata.Address = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("CN"))
                    {
                        certdata.ChildNode = certType + "-" + item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("S"))
                    {
                        certdata.Province = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("O"))
                    {
                        certdata.Enterprise = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    // Testing "C=" rather than "C" keeps CN parts from being taken as the country.
                    if (item.Trim().StartsWith("C="))
                    {
                        certdata.Country = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }

                }
                // With no CN part in the subject, the label falls back to the O value, which is
                // itself null if no O-prefixed part was seen.
                if (certdata.ChildNode == null)
                {
                    certdata.ChildNode = certType + "-" + certdata.Enterprise;
                }
                string issuer = cert.Issuer;
                //证书详细属性
                certdata.ZSLX = certType;//证书类型
                // Only the dates are kept, each in the current culture's long date pattern, joined
                // by the literal separator.
                certdata.YXQ = cert.NotBefore.Date.ToLongDateString() + " 到 " + cert.NotAfter.Date.ToLongDateString();//有效期
                string[] issuerParts = issuer.Split(',');
                // BFZ ends up as the value of the last CN-prefixed issuer part, or stays unset if
                // there is none.
                foreach (string item in issuerParts)
                {
                    if (item.Trim().StartsWith("CN"))
                    {
                        certdata.BFZ = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                }
                // The entry is added only after every field is filled, so a failure part-way
                // leaves the collection unchanged.
                certdatalist.Add(certdata);
            }
            catch (Exception e)
            {
                // Errors are logged and shown instead of rethrown, so a caller cannot tell from
                // the call itself whether an entry was added; comparing the collection's count
                // before and after shows it.
                LogHelper.WriteLog(typeof(CommonClass_DigitalCertificate), "getCertDetailInfo_NETCA函数：" + e.Message);
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        ///  获取证书详细信息 深圳 CA
        /// </summary>
        /// <param name="bSign">根据数据库的看 签名证书为 1  加密证书为  0 </param>
        public static void getCertDetailInfo_SZCA(int bSign, ObservableCollection<DataAttributeClass.certificateData> certdatalist)
        {
            try
            {
                DataAttributeClass.certificateData certdata = new DataAttributeClass.certificateData();
                // The subject string comes straight from the SZCA COM component for the
                // certificate chosen by bSign, so nothing is Base64-decoded here and NodeContent
                // is never set.
                string subject = ValviRa.Windows.COM.SZCA.SZCA_Com.GetCerts(bSign);
                string certType = null;
                // Any bSign other than 1 is labelled as an encryption certificate.
                if (bSign == 1)
                {
                    certType = "签名证书";
                }
                else
                {
                    certType = "加密证书";
                }
                // Same prefix rules as the decoding paths, but ChildNode is set only from a CN
                // part, with no Enterprise fallback.
                string[] subjectParts = subject.Split(',');
                foreach (string item in subjectParts)
                {
                    if (item.Trim().StartsWith("L"))
                    {
                        certdata.Address = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("CN"))
                    {
                        certdata.ChildNode= certType + "-" + item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("S"))
                    {
                        certdata.Province = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("O"))
                    {
                        certdata.Enterprise = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("C="))
                    {
                        certdata.Country = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                }
                // Issuer and dates are used as the COM component returns them, so BFZ holds the
                // whole issuer string rather than only its CN, and the date format is whatever
                // that component produces.
                string certIssuer = ValviRa.Windows.COM.SZCA.SZCA_Com.GetCertIssuer(bSign);
                certdata.ZSLX = certType;//证书类型
                certdata.YXQ = ValviRa.Windows.COM.SZCA.SZCA_Com.GetCertStartDate(bSign) + " 到 " + ValviRa.Windows.COM.SZCA.SZCA_Com.GetCertEndDate(bSign);
                certdata.BFZ = certIssuer;
                certdatalist.Add(certdata);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(typeof(CommonClass_DigitalCertificate), "getCertDetailInfo_SZCA函数：" + e.Message);
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// 获取证书详细信息 广东 CA
        /// </summary>
        /// <param name="certStr">证书串(第一个参数)</param>
        /// <param name="bSign">根据数据库的看 签名证书为 1  加密证书为  0 </param> 
        public static void getCertDetailInfo_GDCA(string certStr, int bSign, ObservableCollection<DataAttributeClass.certificateData> certdatalist)
        {
            try
            {
                string certType = null;
                DataAttributeClass.certificateData certdata = new DataAttributeClass.certificateData();
                string certText = certStr;
                // As in getCertDetailInfo_NETCA, the label comes from the external check on the
                // raw text.
                bool isEncrypt = ValviRa.Windows.CommonClass.JudgeEncryptCert.JudgeCert.isEncryptCert(certText);
                if (isEncrypt)
                {
                    certType = "加密证书";
                }
                else
                {
                    certType = "签名证书";
                }
                // CR and LF are removed separately, so text with bare LF line endings also reduces
                // to one Base64 line before decoding.
                certText = certText.Replace("\r", "");
                certText = certText.Replace("\n", "");
                certText = certText.Replace("-----END CERTIFICATE-----", "");
                certText = certText.Replace("-----BEGIN CERTIFICATE-----", "");
                certText = certText.Replace("/r/n", "");
                certdata.NodeContent = certText;
                // 按 Base64 解码成证书的 DER 字节
                byte[] binaryCert = Convert.FromBase64String(certText);
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(new System.Security.Cryptography.X509Certificates.X509Certificate(binaryCert));
                // Same subject parsing as getCertDetailInfo_NETCA but without the Enterprise
                // fallback, so ChildNode stays null when the subject has no CN part.
                string[] subjectParts = cert.Subject.Split(',');
                foreach (string item in subjectParts)
                {
                    if (item.Trim().StartsWith("L"))
                    {
                        certdata.Address = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("CN"))
                    {
                        certdata.ChildNode = certType + "-" + item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("S"))
                    {
                        certdata.Province = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("O"))
                    {
                        certdata.Enterprise = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                    if (item.Trim().StartsWith("C="))
                    {
                        certdata.Country = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                }
                string issuer = cert.Issuer;
                //证书详细属性
                certdata.ZSLX = certType;//证书类型
                certdata.YXQ = cert.NotBefore.Date.ToLongDateString() + " 到 " + cert.NotAfter.Date.ToLongDateString();//有效期
                string[] issuerParts = issuer.Split(',');
                foreach (string item in issuerParts)
                {
                    if (item.Trim().StartsWith("CN"))
                    {
                        certdata.BFZ = item.Trim().Substring(item.Trim().IndexOf("=") + 1);
                    }
                }
                certdatalist.Add(certdata);
            }
            catch (Exception e)
            {
                // The message names this method, so failures from this path can be told apart in
                // the log.
                LogHelper.WriteLog(typeof(CommonClass_DigitalCertificate), "getCertDetailInfo_GDCA函数：" + e.Message);
                MessageBox.Show(e.Message);
            }
        }
    }
}
