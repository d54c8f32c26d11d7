using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ValviRa.Windows.COM;
using ValviRa.Windows.COM.BJCA;
using ValviRa.Windows.COM.GDCA;
using ValviRa.Windows.COM.NETCA;
using ValviRa.Windows.CommonClass;
using DataAttributeClass = ValviRa.Windows.DataClass.DataAttributeClass;

namespace DigitalCertificate
{
    /// <summary>
    /// 数字证书窗口：左边是 Key 中签名证书和加密证书的树，右边是选中证书的详细信息
    /// </summary>
    public class DigitalCertificateForm : Form
    {
        #region 变量区
        private readonly ObservableCollection<DataAttributeClass.certificateData> certdatalist = new ObservableCollection<DataAttributeClass.certificateData>();
        private readonly TreeView treeView_Cert = new TreeView();
        private readonly Label label_Detail = new Label();
        #endregion

        #region 构造函数
        public DigitalCertificateForm()
        {
            Text = "数字证书";
            ClientSize = new Size(680, 300);
            StartPosition = FormStartPosition.CenterScreen;
            treeView_Cert.Name = "treeView_Cert";
            treeView_Cert.Dock = DockStyle.Left;
            treeView_Cert.Width = 280;
            treeView_Cert.AfterSelect += new TreeViewEventHandler(treeView_Cert_AfterSelect);
            label_Detail.Name = "label_Detail";
            label_Detail.Dock = DockStyle.Fill;
            label_Detail.Padding = new Padding(10);
            Controls.Add(label_Detail);
            Controls.Add(treeView_Cert);
            Load += new EventHandler(DigitalCertificateForm_Load);
        }
        #endregion

        #region 读取证书
        /// <summary>
        /// 找到插入的 Key 的厂商，读出签名证书和加密证书，绑定到树；没有 Key 时树为空
        /// </summary>
        private void DigitalCertificateForm_Load(object sender, EventArgs e)
        {
            string caType = getCertTypeClass.getNORVOBEXTypeFun(ComClass.getNORVOBEXType());
            switch (caType)
            {
                case "NETCA":
                    string[] netcaCerts = GetNetcaCerts.GetCerts(2);
                    for (int i = 0; netcaCerts != null && i < netcaCerts.Length; i++)
                    {
                        CommonClass_DigitalCertificate.getCertDetailInfo_NETCA(netcaCerts[i], netcaCerts[i].Length, 1, certdatalist);
                    }
                    break;
                case "GDCA":
                    // GdcaReadCert 的第二个参数：2 签名证书，1 加密证书；去掉读取缓冲区末尾的空字符
                    CommonClass_DigitalCertificate.getCertDetailInfo_GDCA((GDCA_Com.GdcaReadCert(0, 2) ?? "").TrimEnd('\0'), 1, certdatalist);
                    CommonClass_DigitalCertificate.getCertDetailInfo_GDCA((GDCA_Com.GdcaReadCert(0, 1) ?? "").TrimEnd('\0'), 0, certdatalist);
                    break;
                case "SZCA":
                    CommonClass_DigitalCertificate.getCertDetailInfo_SZCA(1, certdatalist);
                    CommonClass_DigitalCertificate.getCertDetailInfo_SZCA(0, certdatalist);
                    break;
                case "BJCA":
                    string[] bjcaCerts = BJCA_COM.GetUserCerts();
                    for (int i = 0; bjcaCerts != null && i < bjcaCerts.Length; i++)
                    {
                        CommonClass_DigitalCertificate.getCertDetailInfo_BJCA(bjcaCerts[i], bjcaCerts[i].Length, 1, certdatalist);
                    }
                    break;
                default:
                    return;
            }
            CommonClass_DigitalCertificate.Bind_Tv(CommonClass_DigitalCertificate.setTable(certdatalist), treeView_Cert.Nodes, null, "id", "parent_id", "text");
            treeView_Cert.ExpandAll();
        }
        #endregion

        #region 显示证书信息
        /// <summary>
        /// 选中证书节点时显示它的持有者、省份、单位、国家、类型、有效期和颁发者；根节点不显示
        /// </summary>
        private void treeView_Cert_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Parent == null)
            {
                label_Detail.Text = "";
                return;
            }
            // 证书节点按 setTable 的顺序排在根节点下
            DataAttributeClass.certificateData certdata = certdatalist[e.Node.Index];
            label_Detail.Text = "持有者：" + certdata.ChildNode.Substring(certdata.ChildNode.IndexOf('-') + 1) + "\n\n"
                + "省份：" + certdata.Province + "\n\n"
                + "单位：" + certdata.Enterprise + "\n\n"
                + "国家：" + certdata.Country + "\n\n"
                + "证书类型：" + certdata.ZSLX + "\n\n"
                + "有效期：" + certdata.YXQ + "\n\n"
                + "颁发者：" + certdata.BFZ;
        }
        #endregion
    }
}
