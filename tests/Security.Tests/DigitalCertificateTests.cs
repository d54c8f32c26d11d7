/*
 * Checks that DigitalCertificateForm fills treeView_Cert from the sample key that is inserted.
 * With a key, the tree has one root node with a signing node and an encryption node for the
 * holder, and selecting a node puts that certificate's details in label_Detail. With no key, the
 * tree gets no nodes at all. Each test inserts its key through SampleKeys and shows the form
 * before it reads any control.
 */
using System.Windows.Forms;
using DigitalCertificate;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// 002 数字证书窗口：按插入的 Key 列出签名证书和加密证书，选中后显示证书信息。
    /// </summary>
    public class DigitalCertificateTests
    {
        private static TreeView Tree(Form form)
        {
            // Controls.Find searches nested controls and returns an array, so a form without this
            // control throws on the [0] index.
            return (TreeView)form.Controls.Find("treeView_Cert", true)[0];
        }

        [Fact]
        public void DigitalCertificateForm_ListsTheNetcaKeyCertificatesAndShowsTheSelectedOne()
        {
            using (new SampleKeys("NETCA"))
            using (UiHelper ui = new UiHelper())
            using (DigitalCertificateForm form = new DigitalCertificateForm())
            {
                form.Show();
                TreeNode root = Tree(form).Nodes[0];
                Assert.Equal("数字证书", root.Text);
                // The order is checked as well: the signing certificate must be the first child
                // and the encryption certificate the second.
                Assert.Equal(new[] { "签名证书-深圳市示例科技有限公司", "加密证书-深圳市示例科技有限公司" },
                    new[] { root.Nodes[0].Text, root.Nodes[1].Text });
                // Selecting the second child, the encryption certificate, must update label_Detail
                // with that certificate's holder, type and issuer.
                Tree(form).SelectedNode = root.Nodes[1];
                string detail = form.Controls.Find("label_Detail", true)[0].Text;
                Assert.Contains("持有者：深圳市示例科技有限公司", detail);
                Assert.Contains("证书类型：加密证书", detail);
                Assert.Contains("颁发者：NETCA 测试CA", detail);
                // No text may have been collected in ui.Texts while the form loaded or changed
                // selection.
                Assert.Empty(ui.Texts);
            }
        }

        [Theory]
        [InlineData("GDCA", "广州市示例贸易有限公司天河分公司")]
        [InlineData("SZCA", "深圳市福田区示例商行")]
        public void DigitalCertificateForm_TellsSigningFromEncryptionCertificate(string vendor, string holder)
        {
            // Runs once for each vendor, and holder is the name expected after both label
            // prefixes.
            using (new SampleKeys(vendor))
            using (UiHelper ui = new UiHelper())
            using (DigitalCertificateForm form = new DigitalCertificateForm())
            {
                form.Show();
                TreeNode root = Tree(form).Nodes[0];
                Assert.Equal(new[] { "签名证书-" + holder, "加密证书-" + holder }, new[] { root.Nodes[0].Text, root.Nodes[1].Text });
                Assert.Empty(ui.Texts);
            }
        }

        [Fact]
        public void DigitalCertificateForm_WithoutKeyLeavesTheTreeEmpty()
        {
            // With the NONE vendor even the root node must be absent, so Nodes[0] would throw
            // here.
            using (new SampleKeys("NONE"))
            using (DigitalCertificateForm form = new DigitalCertificateForm())
            {
                form.Show();
                Assert.Empty(Tree(form).Nodes);
            }
        }
    }
}
