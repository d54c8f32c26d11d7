using System;
using System.Windows.Forms;
using ValviRa.Windows.DataClass.DataAttributeClass;

namespace BusinessLicense
{
    /// <summary>
    /// 营业执照详细信息：逐项列出执照的字段
    /// </summary>
    public partial class LicenseDetailedInfor : Form
    {
        public LicenseDetailedInfor(licenseData licdata)
        {
            InitializeComponent();
            ShowLicense(licdata);
        }

        #region 填入执照字段
        /// <summary>
        /// 把执照各字段按“项目、内容”两列填入列表
        /// </summary>
        private void ShowLicense(licenseData licdata)
        {
            string[,] items =
            {
                { "注册号", licdata.EntRegNO },
                { "统一社会信用代码", licdata.USCI },
                { "名称", licdata.EntName },
                { "类型", licdata.EntTypeCode },
                { "住所", licdata.Addr },
                { "法定代表人", licdata.LeRepName },
                { "注册资本", licdata.RegCap },
                { "实收资本", licdata.PaiclupCap },
                { "币种", licdata.CurrencyCode },
                { "成立日期", licdata.EstDate },
                { "营业期限自", licdata.OpFromDate },
                { "营业期限至", licdata.OpToDate },
                { "经营范围", licdata.CBuItem },
                { "登记机关", licdata.RegOrgCode },
                { "核准日期", licdata.AuthDate },
                { "执照签发日期", licdata.ZZQFRQ },
                { "企业状态", licdata.EntStatusCode }
            };
            listView_Infor.BeginUpdate();
            for (int i = 0; i < items.GetLength(0); i++)
            {
                ListViewItem item = new ListViewItem(items[i, 0]);
                item.SubItems.Add(items[i, 1] ?? "");
                listView_Infor.Items.Add(item);
            }
            listView_Infor.EndUpdate();
        }
        #endregion

        #region “关闭”按钮事件
        private void btn_Closed_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
