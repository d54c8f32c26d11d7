/*
 * Displays a certificate's main fields in a read-only text dialog, starting either from an
 * X509Certificate2 or from a native handle. For a handle, GetEncodedCert first tries to read it as
 * a CryptoAPI certificate context by checking its leading encoding-type field; otherwise it asks
 * Mono's BTLS library to export the DER bytes. The bytes are then wrapped in an X509Certificate2
 * and passed to the same dialog path. Failures while extracting bytes are logged and reported in
 * one message box.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using NORVOBEXCom.NETCA.EnvelopeDecrypt;

namespace NORVOBEXCom.certsInforWindow
{
    #region 证书详细信息窗口

    /// <summary>
    /// 在对话框中显示证书的详细信息
    /// </summary>
    public static class KeyPal
    {
        /// <summary>
        /// 显示证书句柄所指证书的详细信息。句柄是证书上下文（CERT_CONTEXT），
        /// 或运行时 X509Certificate.Handle 给出的本机证书句柄
        /// </summary>
        public static void ShowCert(IntPtr hCert)
        {
            // Starting at null lets a thrown extraction and a null or empty result share the
            // single error message below.
            byte[] encoded = null;
            try
            {
                encoded = GetEncodedCert(hCert);
            }
            catch (Exception ex)
            {
                ValviRa.Windows.CommonClass.LogHelper.WriteLog(typeof(KeyPal), ex);
            }
            if (encoded == null || encoded.Length == 0)
            {
                MessageBox.Show("证书显示错误！");
                return;
            }
            ShowCert(new X509Certificate2(encoded));
        }

        /// <summary>
        /// 显示证书的详细信息（模态对话框）
        /// </summary>
        public static void ShowCert(X509Certificate2 cert)
        {
            // The using block disposes the form and its controls after ShowDialog returns.
            using (Form form = new Form())
            {
                form.Text = "证书详细信息";
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Size(520, 380);
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                TextBox textBox = new TextBox();
                textBox.Multiline = true;
                textBox.ReadOnly = true;
                textBox.ScrollBars = ScrollBars.Vertical;
                textBox.Font = new Font("宋体", 10);
                textBox.SetBounds(10, 10, 500, 320);
                textBox.Text = GetCertText(cert);
                Button okButton = new Button();
                okButton.Text = "确定";
                // Setting DialogResult on the button closes the modal dialog on click without a
                // handler.
                okButton.DialogResult = DialogResult.OK;
                okButton.SetBounds(420, 342, 90, 28);
                form.Controls.Add(textBox);
                form.Controls.Add(okButton);
                form.AcceptButton = okButton;
                form.ActiveControl = okButton;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// 证书各字段的文字说明
        /// </summary>
        public static string GetCertText(X509Certificate2 cert)
        {
            StringBuilder sb = new StringBuilder();
            // The version is printed with a V prefix, for example V3 for a version-3 certificate.
            sb.AppendLine("版本：V" + cert.Version);
            sb.AppendLine("序列号：" + cert.SerialNumber);
            sb.AppendLine("签名算法：" + cert.SignatureAlgorithm.FriendlyName);
            sb.AppendLine("颁发者：" + cert.Issuer);
            sb.AppendLine("使用者：" + cert.Subject);
            sb.AppendLine("有效期从：" + cert.NotBefore.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine("有效期到：" + cert.NotAfter.ToString("yyyy-MM-dd HH:mm:ss"));
            // Only key usage extensions are printed and other extensions are skipped; a
            // certificate with several key usage extensions prints several lines.
            foreach (X509Extension extension in cert.Extensions)
            {
                X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
                if (keyUsage != null)
                {
                    sb.AppendLine("密钥用法：" + keyUsage.KeyUsages);
                }
            }
            sb.AppendLine("指纹：" + cert.Thumbprint);
            return sb.ToString();
        }

        #region 证书句柄

        /// <summary>
        /// 取出证书句柄中的 DER 编码证书
        /// </summary>
        private static byte[] GetEncodedCert(IntPtr hCert)
        {
            // A zero handle yields null, so the caller shows its error message.
            if (hCert == IntPtr.Zero)
            {
                return null;
            }
            // The first 32-bit field of a certificate context is its encoding type. A value that
            // matches either accepted encoding combination selects the context layout; anything
            // else is treated as a BTLS handle.
            int encodingType = Marshal.ReadInt32(hCert);
            if (encodingType == NetcaDefine.X509_ASN_ENCODING || encodingType == (NetcaDefine.X509_ASN_ENCODING | NetcaDefine.PKCS_7_ASN_ENCODING))
            {
                // 证书上下文（与 PCCERT_CONTEXT 同为自然对齐）：编码类型、编码数据指针、编码长度
                IntPtr pbEncoded = Marshal.ReadIntPtr(hCert, IntPtr.Size);
                // The fields are naturally aligned, so the pointer sits at offset IntPtr.Size and
                // the length after it: offsets 8 and 16 in a 64-bit process, 4 and 8 in a 32-bit
                // one.
                int cbEncoded = Marshal.ReadInt32(hCert, 2 * IntPtr.Size);
                byte[] encoded = new byte[cbEncoded];
                Marshal.Copy(pbEncoded, encoded, 0, cbEncoded);
                return encoded;
            }
            // Mono 的 X509Certificate.Handle 是其 TLS 库的证书句柄，由该库导出 DER 编码
            IntPtr bio = mono_btls_bio_mem_new();
            try
            {
                // A return other than 1 means the export failed, and null is returned.
                if (mono_btls_x509_get_raw_data(hCert, bio, 1) != 1)
                {
                    return null;
                }
                IntPtr data;
                // The BIO's buffer is copied into a managed array before the finally block frees
                // the BIO.
                int length = mono_btls_bio_mem_get_data(bio, out data);
                byte[] der = new byte[length];
                Marshal.Copy(data, der, 0, length);
                return der;
            }
            finally
            {
                mono_btls_bio_free(bio);
            }
        }

        [DllImport("libmono-btls-shared")]
        private static extern IntPtr mono_btls_bio_mem_new();

        [DllImport("libmono-btls-shared")]
        private static extern int mono_btls_bio_mem_get_data(IntPtr bio, out IntPtr data);

        [DllImport("libmono-btls-shared")]
        private static extern int mono_btls_bio_free(IntPtr bio);

        [DllImport("libmono-btls-shared")]
        private static extern int mono_btls_x509_get_raw_data(IntPtr x509, IntPtr bio, int format);

        #endregion
    }

    #endregion
}
