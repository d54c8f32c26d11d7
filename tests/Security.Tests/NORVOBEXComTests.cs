/*
 * Checks NORVOBEXClient_COM, the interface that web pages call, together with the GDCA and NETCA
 * helpers behind it, with one sample key inserted per test. A UiHelper is created for each test,
 * and some tests assert on its Texts. The helper and the keys are both disposed after every test.
 * Calls that open windows other than message boxes are run through CloseForms. Its timer reads the
 * text boxes of each such window and closes it, so the call can return. Some helpers are called
 * directly or by reflection to check writes to the key files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NORVOBEXCom;
using ValviRa.Windows.COM.NETCA;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// 网页调用的 NORVOBEXClient_COM：每个测试只插入一把样例 Key（USBKEY_DIR 指向其临时副本）
    /// </summary>
    public class NORVOBEXComTests : IDisposable
    {
        private readonly SampleKeys keys = SampleKeys.Empty();
        private readonly UiHelper ui = new UiHelper();

        public void Dispose()
        {
            ui.Dispose();
            keys.Dispose();
        }

        /// <summary>
        /// 关闭测试打开的窗体（消息框以外），记下其中文本框的内容
        /// </summary>
        private static List<string> CloseForms(Action action)
        {
            // Collects the text of every direct text box of every form that gets closed, in the
            // order the forms were handled.
            List<string> texts = new List<string>();
            using (Timer timer = new Timer())
            {
                // Every 50 ms, each open form other than a MessageBoxForm is read and closed.
                timer.Interval = 50;
                timer.Tick += (s, e) =>
                {
                    // The forms are copied into a list first, because closing a form changes
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form form in new List<Form>(OpenForms()))
                    {
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            continue;
                        }
                        foreach (Control control in form.Controls)
                        {
                            if (control is TextBox)
                            {
                                texts.Add(control.Text);
                            }
                        }
                        form.Close();
                    }
                };
                timer.Start();
                // action runs on this thread, so the ticks can fire only while it pumps messages,
                // as a modal window does.
                action();
            }
            return texts;
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }

        [Fact]
        public void SZCAKey_GivesLicenceAndOrgCodeWithOriginalData()
        {
            keys.Insert("SZCA-30000003");
            NORVOBEXClient_Interface client = new NORVOBEXClient_COM();
            Assert.Equal("SZCA", client.GetNORVOBEXType());
            // The licence text must carry the BusinessLicence element.
            string licence = client.GetBLCode();
            Assert.Contains("<BusinessLicence>", licence);
            // GetBLCode_NatureData must be the Base64 of the same licence text, encoded as UTF-8.
            Assert.Equal(licence, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(client.GetBLCode_NatureData())));
            Assert.Contains("<OrgCode>", client.GetCCCode());
        }

        [Fact]
        public void NETCAKey_CopiesAreDrawnOnFreshTemplates()
        {
            keys.Insert("NETCA-10000001");
            NORVOBEXClient_Interface client = new NORVOBEXClient_COM();
            Image lic = client.getLicImageCopy();
            // The licence image is expected to be 1169×827.
            Assert.Equal(new Size(1169, 827), lic.Size);
            // 第二份副本不画在第一份上：两次得到同样的图片
            Assert.Equal(client.getLicByteCopy(), client.getLicByteCopy());
            Assert.Equal(client.getCodeByteCopy(), client.getCodeByteCopy());
        }

        [Fact]
        public void KeyWithoutLicenceOrOrgCode_ShowsMessagesInsteadOfCrashing()
        {
            string dir = keys.Insert("NETCA-10000001");
            File.Delete(Path.Combine(dir, "licence.xml"));
            File.Delete(Path.Combine(dir, "orgcode.txt"));
            NORVOBEXClient_Interface client = new NORVOBEXClient_COM();
            // With both files deleted, these calls return null, and each raises its own message in
            // this order.
            Assert.Null(client.getLicByteCopy());
            Assert.Null(client.getCodeImageCopy());
            Assert.Equal(new[] { "无营业执照信息！", "无代码证信息！" }, ui.Texts);
        }

        [Fact]
        public void NETCAKey_SignAndEncryptCertDetailsShowTheRightCertificates()
        {
            keys.Insert("NETCA-10000001");
            NORVOBEXClient_Interface client = new NORVOBEXClient_COM();
            // Each detail call opens a window. CloseForms closes it, and exactly one text box is
            // expected, naming the certificate's key usage.
            List<string> sign = CloseForms(client.GetSignCertDetailInfor);
            List<string> enc = CloseForms(client.GetEncryptCertDetailInfor);
            Assert.Contains("DigitalSignature", Assert.Single(sign));
            Assert.Contains("KeyEncipherment", Assert.Single(enc));
        }

        [Fact]
        public void GDCAKey_CertificatesAndSignDataComeWithoutPaddingAndFromTheWorkingDirectory()
        {
            string dir = keys.Insert("GDCA-20000002");
            // 另一张证书，不同于之前的读取留在程序目录中的那张
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "usbkey", "NETCA-10000001", "sign.cer"), Path.Combine(dir, "sign.cer"), true);
            string sign = File.ReadAllText(Path.Combine(dir, "sign.cer"));
            string cwd = Environment.CurrentDirectory;
            // The working directory becomes the keys folder, where 签名证书.cer is expected to appear.
            // It is restored in finally.
            Environment.CurrentDirectory = keys.Dir;
            try
            {
                NORVOBEXClient_Interface client = new NORVOBEXClient_COM();
                // The signature data must contain no NUL characters.
                Assert.DoesNotContain("\0", client.GetBLCode_SignData());
                // Index 1 of GetCerts must hold the signing certificate that was just copied in.
                Assert.Equal(sign, client.GetCerts()[1]);
                Assert.Equal(sign, File.ReadAllText("签名证书.cer"));
                NORVOBEXCom.GDCA.GDCA_Com gdca = new NORVOBEXCom.GDCA.GDCA_Com();
                Assert.Equal(sign, gdca.GdcaReadCert(2, 2));
                Assert.Contains("深圳市示例科技有限公司", gdca.GetCertInfor(2)[1]);
                // The DER bytes reached through the certificate handle must equal the raw data of
                // the certificate file that was written.
                Assert.Equal(new System.Security.Cryptography.X509Certificates.X509Certificate("签名证书.cer").GetRawCertData(), COMTests.GdcaHandleDer(gdca.GetCertIntPtr(2)));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void GDCAKey_EnvelopeIsWrittenAndTheRetryQueryKeepsThePin()
        {
            string dir = keys.Insert("GDCA-20000002");
            // The PIN is verified first. OldPinRetryNum with the old and a new PIN must then
            // report 6 and leave the pin file at the old PIN.
            Assert.True(ValviRa.Windows.COM.GDCA.GDCA_Com.GDCA_verifyPin("123456", false));
            NORVOBEXCom.GDCA.GDCA_Com gdca = new NORVOBEXCom.GDCA.GDCA_Com();
            Assert.Equal(6u, gdca.OldPinRetryNum("123456", "654321"));
            Assert.Equal("123456", File.ReadAllText(Path.Combine(dir, "pin")).Trim());
            string record = File.ReadAllText(Path.Combine(dir, "orgcode.txt")).Replace("李婉清", "李婉君");
            // The record with a changed contact name is sealed to the key's encryption
            // certificate. Opening it must return 0 and write the record to orgcode.txt unchanged.
            string envelope = UsbKeyStubs.Envelope.Seal(File.ReadAllText(Path.Combine(dir, "enc.cer")), System.Text.Encoding.UTF8.GetBytes(record));
            Assert.Equal(0, gdca.GdcaOpenEnvelopeCode(1, envelope));
            Assert.Equal(record, File.ReadAllText(Path.Combine(dir, "orgcode.txt")));
        }

        [Fact]
        public void NETCAEnvelope_IsWrittenWholeAndARefusedWriteIsNotSuccess()
        {
            keys.Insert("NETCA-10000001");
            string licence = keys.Read("NETCA", "licence.xml").Replace("陈志明", "陈志强");
            // EnvelopOpeator is looked up by name in the COM assembly, and its static
            // WriteBussinessCodeFromEnvelop is invoked with a null target.
            MethodInfo write = typeof(NORVOBEXClient_COM).Assembly.GetType("NORVOBEXCom.NETCA.EnvelopeDecrypt.EnvelopOpeator").GetMethod("WriteBussinessCodeFromEnvelop");
            Assert.True(NetaUSBKeyManager.verifyPin("123456", false, "10000001"));
            // A proper envelope must return 1 and write the licence in full.
            Assert.Equal(1, write.Invoke(null, new object[] { COMTests.NetcaEnvelope(keys, "NETCA", licence), false }));
            Assert.Equal(licence, keys.Read("NETCA", "licence.xml"));
            // The Base64 of a sealed payload that is not a p7b must return 0, not success.
            string notP7b = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                UsbKeyStubs.Envelope.Seal(keys.Read("NETCA", "enc.cer"), System.Text.Encoding.ASCII.GetBytes("not*p7b"))));
            Assert.Equal(0, write.Invoke(null, new object[] { notP7b, false }));
        }

        [Fact]
        public void GDCAKey_ChangePinFormRewritesThePin()
        {
            string dir = keys.Insert("GDCA-20000002");
            string oldPin = File.ReadAllText(Path.Combine(dir, "pin")).Trim();
            NORVOBEXClient_Interface client = new NORVOBEXClient_COM();
            client.ChangePin();
            // The last open form is taken to be the ChangePinCode window, so the cast fails if
            // some other form opened after it.
            ChangePinCode form = (ChangePinCode)Application.OpenForms[Application.OpenForms.Count - 1];
            form.Controls["textBox_OldPin"].Text = oldPin;
            form.Controls["textBox_NewPin"].Text = "654321";
            form.Controls["textBox_ConfirmPin"].Text = "654321";
            ((Button)form.Controls["button_OK"]).PerformClick();
            // There must be exactly one message, the success text. The form must be disposed and
            // the pin file must hold the new PIN.
            Assert.Equal(new[] { "PIN码修改成功！" }, ui.Texts);
            Assert.True(form.IsDisposed);
            Assert.Equal("654321", File.ReadAllText(Path.Combine(dir, "pin")).Trim());
        }
    }
}
