/*
 * Exercises each certificate vendor's key library against sample USB keys held as plain folders.
 * `SampleKeys` copies chosen sample key folders from the build output into a fresh temp folder and
 * points `USBKEY_DIR` at it, so every test reads and writes its own copy and leaves the shipped
 * samples untouched. Tests then call the library directly, or through reflection for private
 * members, and compare the results with the files in the copied key folders (`licence.xml`,
 * `orgcode.txt`, `enc.cer`, `sign.cer`, `pin`). Writes use envelopes sealed to the key's own
 * encryption certificate. GDCA copy writes run in a separate application domain built by
 * `InProgramDomain`, which passes arguments and the result through domain data.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using BJCAODCOMLib;
using UsbKeyStubs;
using ValviRa.Windows.COM;
using ValviRa.Windows.COM.BJCA;
using ValviRa.Windows.COM.GDCA;
using ValviRa.Windows.COM.NETCA;
using ValviRa.Windows.COM.NETCA.EnvelopeDecrypt;
using ValviRa.Windows.COM.SZCA;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.CommonClass.JudgeEncryptCert;
using ValviRa.Windows.DataClass.DataAttributeClass;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// A temporary copy of the sample keys (bin/usbkey) that USBKEY_DIR points at while a test runs.
    /// </summary>
    internal sealed class SampleKeys : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, so parallel or leftover copies never share a folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "usbkey-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// With no names every sample key is copied; otherwise only folders whose name before the
        /// first '-' is in keep, so "NETCA" selects a folder such as NETCA-10000001.
        /// </summary>
        public SampleKeys(params string[] keep)
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "usbkey");
            foreach (string key in Directory.GetDirectories(source))
            {
                string name = Path.GetFileName(key);
                // Empty() passes a single empty string, so keep.Length is 1 and a folder named
                // like NETCA-10000001 (prefix "NETCA") is skipped, leaving no key in.
                if (keep.Length > 0 && Array.IndexOf(keep, name.Split('-')[0]) < 0)
                {
                    continue;
                }
                Insert(name);
            }
            // Insert already creates each key folder with its parents; this makes sure Dir exists
            // when no key was copied at all.
            Directory.CreateDirectory(Dir);
            // Set last, after the copies, so the library sees the folder only once it is filled;
            // Dispose clears it again.
            Environment.SetEnvironmentVariable("USBKEY_DIR", Dir);
        }

        /// <summary>An empty key folder: no key is in until Insert.</summary>
        public static SampleKeys Empty()
        {
            return new SampleKeys("");
        }

        /// <summary>Inserts (or puts back) the sample key of that folder name; returns its folder.</summary>
        public string Insert(string name)
        {
            string to = Path.Combine(Dir, name);
            Directory.CreateDirectory(to);
            // Overwrites existing files, so Insert also restores a key whose files a test has
            // changed.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "usbkey", name)))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            return to;
        }

        /// <summary>
        /// The first folder named vendor-*; with none in, indexing the empty array throws.
        /// </summary>
        public string Key(string vendor)
        {
            return Directory.GetDirectories(Dir, vendor + "-*")[0];
        }

        /// <summary>
        /// Reads from the temporary copy, so it reflects anything the library has written there.
        /// </summary>
        public string Read(string vendor, string file)
        {
            return File.ReadAllText(Path.Combine(Key(vendor), file), Encoding.UTF8);
        }

        /// <summary>
        /// Deletes the whole copy, including anything the library wrote into it.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("USBKEY_DIR", null);
            Directory.Delete(Dir, true);
        }
    }

    public class COMTests
    {
        /// <summary>
        /// The order used when a test loops over the remembered vendor.
        /// </summary>
        private static readonly string[] Vendors = { "NETCA", "GDCA", "SZCA", "BJCA" };

        [Theory]
        [InlineData("NETCA")]
        [InlineData("GDCA")]
        [InlineData("SZCA")]
        [InlineData("BJCA")]
        public void getNORVOBEXTypeFun_FindsTheOnlyKeyIn(string vendor)
        {
            // Only this vendor's key is copied, so the remembered vendor passed in must not change
            // the answer.
            using (new SampleKeys(vendor))
            {
                foreach (string remembered in Vendors)
                {
                    Assert.Equal(vendor, getCertTypeClass.getNORVOBEXTypeFun(remembered));
                }
            }
        }

        [Fact]
        public void getNORVOBEXTypeFun_TriesTheRememberedVendorFirstAndGivesEmptyWithoutKeys()
        {
            // All keys are present, so each remembered vendor is found first and returned as is.
            using (new SampleKeys())
            {
                foreach (string remembered in Vendors)
                {
                    Assert.Equal(remembered, getCertTypeClass.getNORVOBEXTypeFun(remembered));
                }
                // With no vendor remembered and every key present, NETCA is the one reported.
                Assert.Equal("NETCA", getCertTypeClass.getNORVOBEXTypeFun(""));
            }
            // "NONE" matches no folder, so no key is in and the result is the empty string.
            using (new SampleKeys("NONE"))
            {
                Assert.Equal("", getCertTypeClass.getNORVOBEXTypeFun("GDCA"));
            }
        }

        /// <summary>
        /// Reads the licence through each vendor's own API; any vendor not named, BJCA included,
        /// falls to the BJCA call.
        /// </summary>
        private static string ReadLicence(string vendor)
        {
            switch (vendor)
            {
                case "NETCA": return GetNetcaCerts.getBusinessLic();
                case "GDCA": return GDCA_Com.GdcaGetBLCode();
                case "SZCA": return SZCA_Com.GetBLCode();
                default: return BJCA_COM.GetBLCode();
            }
        }

        private static string ReadOrgCode(string vendor)
        {
            switch (vendor)
            {
                case "NETCA": return GetNetcaCerts.getCodeCard();
                case "GDCA": return GDCA_Com.GdcaGetCCCode();
                case "SZCA": return SZCA_Com.GetCCCode();
                default: return BJCA_COM.GetCCCode();
            }
        }

        /// <summary>
        /// Takes the rest of the JGMC: line of the key's org-code record, the organisation name the
        /// licence must also carry.
        /// </summary>
        private static string SubjectOrg(SampleKeys keys, string vendor)
        {
            return Regex.Match(keys.Read(vendor, "orgcode.txt"), "JGMC:(.*)").Groups[1].Value;
        }

        [Theory]
        [InlineData("NETCA", "有限责任公司")]
        [InlineData("GDCA", "有限责任分公司")]
        [InlineData("SZCA", "个体")]
        [InlineData("BJCA", "普通合伙")]
        public void Licence_IsReadFromEachVendorsKey(string vendor, string entType)
        {
            using (SampleKeys keys = new SampleKeys())
            {
                // The licence read from the key must name the same organisation as that key's
                // org-code record.
                licenseData lic = new ReadXML().GetLicenseXML(ReadLicence(vendor));
                Assert.Equal(SubjectOrg(keys, vendor), lic.EntName);
                Assert.Equal(entType, lic.EntTypeCode);
            }
        }

        [Theory]
        [InlineData("NETCA")]
        [InlineData("GDCA")]
        [InlineData("SZCA")]
        [InlineData("BJCA")]
        public void OrgCodeRecord_IsReadAndConverted(string vendor)
        {
            using (SampleKeys keys = new SampleKeys())
            {
                // The three fields are compared with the JGDM:, ZSLSH: and JGMC: lines of the same
                // key's orgcode.txt.
                NORVOBEXCopyData copy = new ReadXML().GetNORVOBEXCopyXML(ReadOrgCode(vendor));
                string record = keys.Read(vendor, "orgcode.txt");
                Assert.Equal(Regex.Match(record, "JGDM:(.*)").Groups[1].Value, copy.JGDM);
                Assert.Equal(SubjectOrg(keys, vendor), copy.JGMC);
                Assert.Equal(Regex.Match(record, "ZSLSH:(.*)").Groups[1].Value, copy.ZSLSH);
            }
        }

        [Theory]
        [InlineData("NETCA")]
        [InlineData("GDCA")]
        [InlineData("SZCA")]
        public void CertForUpdate_IsTheEncryptionCertificate(string vendor)
        {
            using (SampleKeys keys = new SampleKeys())
            {
                // GetCert_<vendor> is private static with no parameters; BJCA has no such method
                // and is tested separately below.
                MethodInfo getCert = typeof(LicAndCopyUpdate_COM).GetMethod("GetCert_" + vendor, BindingFlags.NonPublic | BindingFlags.Static);
                string cert = (string)getCert.Invoke(null, null);
                Assert.Equal(Body(keys.Read(vendor, "enc.cer")), Body(cert));
            }
        }

        [Fact]
        public void CertForUpdate_BJCA_JudgeCertPicksTheEncryptionCertificate()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                // The BJCA sample key holds two certificates; JudgeCert must reject the first and
                // accept the second, and GetUserEncCert must return the encryption one.
                string[] certs = BJCA_COM.GetUserCerts();
                Assert.Equal(2, certs.Length);
                Assert.False(JudgeCert.isEncryptCert(certs[0]));
                Assert.True(JudgeCert.isEncryptCert(certs[1]));
                Assert.Equal(Body(keys.Read("BJCA", "enc.cer")), Body(BJCA_COM.GetUserEncCert()));
            }
        }

        /// <summary>
        /// Removes PEM armour lines such as -----BEGIN CERTIFICATE----- and all whitespace, so
        /// certificates compare by Base64 body regardless of line wrapping.
        /// </summary>
        private static string Body(string pem)
        {
            return Regex.Replace(pem, "-----[A-Z ]+-----|\\s", "");
        }

        /// <summary>NETCA 信封：加密证书的信封文本再 Base64，内容为新文本的 Base64（P7b）</summary>
        internal static string NetcaEnvelope(SampleKeys keys, string vendorOfCert, string text)
        {
            // Three layers: the text as UTF-8 Base64, sealed to vendorOfCert's encryption
            // certificate, then the sealed text Base64 again. Passing another vendor seals to a
            // certificate the NETCA key cannot open.
            string p7b = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
            string sealedText = Envelope.Seal(keys.Read(vendorOfCert, "enc.cer"), Encoding.ASCII.GetBytes(p7b));
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(sealedText));
        }

        [Fact]
        public void NetcaEnvelope_IsWrittenIntoTheKeyAndReadBack()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                string licence = keys.Read("NETCA", "licence.xml").Replace("陈志明", "陈志强");
                // The cached PIN lets SetLic_NETCA open the key without prompting; it is cleared
                // in finally so later tests start without it, even when an assertion fails.
                EnvelopOpeator.SetCachePin("123456");
                try
                {
                    // 1 reports a successful write, and the licence file in the key copy must then
                    // equal the changed text exactly.
                    Assert.Equal(1, LicAndCopyUpdate_COM.SetLic_NETCA(NetcaEnvelope(keys, "NETCA", licence), true));
                    Assert.Equal(licence, keys.Read("NETCA", "licence.xml"));
                }
                finally
                {
                    EnvelopOpeator.ClearCachePin();
                }
                Assert.Equal("陈志强", new ReadXML().GetLicenseXML(GetNetcaCerts.getBusinessLic()).LeRepName);
            }
        }

        [Fact]
        public void NetcaEnvelope_ForAnotherKeyOrWithBadContentIsNotReportedAsWritten()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                string before = keys.Read("NETCA", "licence.xml");
                EnvelopOpeator.SetCachePin("123456");
                try
                {
                    // Sealed to the GDCA certificate, the envelope cannot be opened with the NETCA
                    // key, which is reported by throwing rather than by a return value.
                    NetcaOperatorException ex = Assert.Throws<NetcaOperatorException>(
                        () => LicAndCopyUpdate_COM.SetLic_NETCA(NetcaEnvelope(keys, "GDCA", before), true));
                    Assert.Equal("解密数字信封失败！", ex.Message);

                    // Opens with the right key, but "not*p7b" is not Base64, so the write is
                    // refused with 0.
                    string notP7b = Convert.ToBase64String(Encoding.UTF8.GetBytes(
                        Envelope.Seal(keys.Read("NETCA", "enc.cer"), Encoding.ASCII.GetBytes("not*p7b"))));
                    Assert.Equal(0, LicAndCopyUpdate_COM.SetLic_NETCA(notP7b, true));
                }
                finally
                {
                    EnvelopOpeator.ClearCachePin();
                }
                // Neither failed call may have touched the licence in the key.
                Assert.Equal(before, keys.Read("NETCA", "licence.xml"));
            }
        }

        /// <summary>
        /// Runs work in an application domain whose ApplicationBase ends with a separator, as a
        /// program's does (the GDCA write path appends file names to it); the test host's does not.
        /// work reads the domain's "args" and sets its "result".
        /// </summary>
        internal static object InProgramDomain(CrossAppDomainDelegate work, object args)
        {
            // The trailing separator is forced so that file names appended to ApplicationBase land
            // inside the folder; the configuration file is copied so the new domain loads the same
            // settings.
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/" };
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            AppDomain domain = AppDomain.CreateDomain("program", null, setup);
            try
            {
                // args and the result cross the domain boundary by value through domain data, so
                // both must be serializable; here a string array and an int.
                domain.SetData("args", args);
                domain.DoCallBack(work);
                return domain.GetData("result");
            }
            finally
            {
                // Unloaded even on failure, which also drops the static state, such as password,
                // set inside it.
                AppDomain.Unload(domain);
            }
        }

        private static int SetCopyGdcaInProgramDomain(string envelope, string password)
        {
            return (int)InProgramDomain(SetCopyGdca, new[] { envelope, password });
        }

        private static void SetCopyGdca()
        {
            string[] args = (string[])AppDomain.CurrentDomain.GetData("args");
            // Runs inside the new domain, so password is set on that domain's copy of the static
            // field, not the test domain's.
            LicAndCopyUpdate_COM.password = args[1];
            AppDomain.CurrentDomain.SetData("result", LicAndCopyUpdate_COM.SetCopy_GDCA(args[0], false));
        }

        [Fact]
        public void GdcaEnvelope_IsWrittenIntoTheKeyAndReadBack()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                string record = keys.Read("GDCA", "orgcode.txt").Replace("李婉清", "李婉君");
                // For GDCA the record is sealed directly as UTF-8, with no Base64 layers; 0
                // reports success.
                string envelope = Envelope.Seal(keys.Read("GDCA", "enc.cer"), Encoding.UTF8.GetBytes(record));
                Assert.Equal(0, SetCopyGdcaInProgramDomain(envelope, "123456"));
                Assert.Equal("李婉君", new ReadXML().GetNORVOBEXCopyXML(GDCA_Com.GdcaGetCCCode()).FDDBR);
            }
        }

        [Fact]
        public void GdcaEnvelope_EmptyOrWithWrongPinIsNotWritten()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                string before = keys.Read("GDCA", "orgcode.txt");
                // The record is only written after the PIN is accepted, so the wrong PIN 654321
                // and an empty envelope must both return non-zero and leave orgcode.txt unchanged.
                string envelope = Envelope.Seal(keys.Read("GDCA", "enc.cer"), Encoding.UTF8.GetBytes("JGDM:000000000\n"));
                Assert.NotEqual(0, SetCopyGdcaInProgramDomain(envelope, "654321"));
                Assert.NotEqual(0, SetCopyGdcaInProgramDomain("", "123456"));
                Assert.Equal(before, keys.Read("GDCA", "orgcode.txt"));
            }
        }

        /// <summary>The DER certificate behind a handle from GetCertIntPtr, read as the 005 detail window reads it.</summary>
        internal static byte[] GdcaHandleDer(IntPtr handle)
        {
            // Forces collection and finalizers first, so the handle is read only after anything no
            // longer referenced has been released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // Calls the private static KeyPal.GetEncodedCert, which returns the DER bytes behind
            // the handle.
            return (byte[])typeof(NORVOBEXCom.certsInforWindow.KeyPal).GetMethod("GetEncodedCert", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { handle });
        }

        [Fact]
        public void GdcaCertificates_AreReadWithoutPaddingAndBackFromTheWorkingDirectory()
        {
            string cwd = Environment.CurrentDirectory;
            using (SampleKeys keys = new SampleKeys("GDCA", "NETCA"))
            {
                // another certificate than the one left in the program folder by earlier reads
                File.Copy(Path.Combine(keys.Key("NETCA"), "sign.cer"), Path.Combine(keys.Key("GDCA"), "sign.cer"), true);
                // The GDCA reads write certificate files into the current directory and read them
                // back, so it is moved to the temporary copy and restored in finally.
                Environment.CurrentDirectory = keys.Dir;
                try
                {
                    // Slot 2 must come back as the bare Base64 body, equal to the key's sign.cer
                    // with armour and whitespace removed.
                    Assert.Equal(Body(keys.Read("GDCA", "sign.cer")), GDCA_Com.GdcaReadCert(0, 2));
                    Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(keys.Read("GDCA", "licence.xml"))), GDCA_Com.GdcaGetBLCode_SignatureData()[0]);
                    GDCA_Com.GdcaReadSignCert(2);
                    Assert.Contains("深圳市示例科技有限公司", GDCA_Com.GetCertInfor(2)[1]);
                    // The handle for slot 2 must lead to the same DER bytes as the decoded
                    // sign.cer.
                    Assert.Equal(Convert.FromBase64String(Body(keys.Read("GDCA", "sign.cer"))), GdcaHandleDer(GDCA_Com.GetCertIntPtr(2)));
                }
                finally
                {
                    Environment.CurrentDirectory = cwd;
                }
            }
        }

        [Fact]
        public void GdcaPin_RetryQueryKeepsThePinAndLoginStatusFollowsTheLogin()
        {
            using (SampleKeys keys = new SampleKeys("GDCA"))
            {
                // Status is 0 before the PIN is verified and 1 after.
                Assert.Equal(0, GDCA_Com.GdcaGetLoginStatus());
                Assert.True(GDCA_Com.GDCA_verifyPin("123456", false));
                Assert.Equal(1, GDCA_Com.GdcaGetLoginStatus());
                // Asking the retry count with an old and a new PIN reports 6 and must not change
                // the stored PIN, still 123456.
                Assert.Equal(6u, GDCA_Com.OldPinRetryNum("123456", "654321"));
                Assert.Equal("123456", keys.Read("GDCA", "pin").Trim());
            }
        }

        [Fact]
        public void SzcaEnvelope_IsWrittenAfterThePinAndReadBack()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                string licence = keys.Read("SZCA", "licence.xml").Replace("王建国", "王建军");
                string payload = Convert.ToBase64String(Encoding.UTF8.GetBytes(licence));
                string envelope = Envelope.Seal(keys.Read("SZCA", "enc.cer"), Encoding.UTF8.GetBytes(payload));
                // -1 before any PIN is verified; after VerifyPin the same envelope writes and
                // returns 0.
                Assert.Equal(-1, LicAndCopyUpdate_COM.SetLic_SZCA(envelope));
                Assert.True(SZCA_Com.VerifyPin("123456"));
                Assert.Equal(0, LicAndCopyUpdate_COM.SetLic_SZCA(envelope));
                Assert.Equal("王建军", new ReadXML().GetLicenseXML(SZCA_Com.GetBLCode()).LeRepName);
            }
        }

        [Fact]
        public void BjcaOrgCode_IsWrittenAfterThePinAndReadBack()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                string record = keys.Read("BJCA", "orgcode.txt").Replace("赵文博", "赵文涛");
                // Refused before login; a wrong PIN is refused too. Once logged in, the write
                // takes the licence and the record joined by "&&&".
                Assert.False(BJCA_COM.SetCCCode(record));
                Assert.False(BJCA_COM.VerifyPin("000000"));
                Assert.True(BJCA_COM.VerifyPin("123456"));
                Assert.True(BJCA_COM.SetCCCode(keys.Read("BJCA", "licence.xml") + "&&&" + record));
                Assert.Equal("赵文涛", new ReadXML().GetNORVOBEXCopyXML(BJCA_COM.GetCCCode()).FDDBR);
            }
        }

        [Fact]
        public void NetcaPin_WrongIsRefusedWithTheRetriesLeft()
        {
            using (new SampleKeys())
            using (UiHelper ui = new UiHelper())
            {
                // "10000001" is the number in the sample folder NETCA-10000001; the wrong PIN
                // shows a message with 5 retries left, and the right one then still works.
                Assert.False(NetaUSBKeyManager.verifyPin("000000", true, "10000001"));
                Assert.Contains("密码错误！还剩5次重试机会！！！", ui.Texts);
                Assert.True(NetaUSBKeyManager.verifyPin("123456", true, "10000001"));
            }
        }

        [Fact]
        public void LicCopyToBitmap_DrawsTheLicenceFromTheKey()
        {
            using (new SampleKeys())
            {
                licenseData lic = new ReadXML().GetLicenseXML(GetNetcaCerts.getBusinessLic());
                // Drawn on a white 1240×880 page; each rectangle checked must contain dark pixels,
                // and the image is saved to the temp folder for inspection.
                Image copy = ImageCopy_COM.LicCopyToBitmap(Blank(1240, 880), lic, "2023", "05", "12");
                copy.Save(Path.Combine(Path.GetTempPath(), "LicCopyToBitmap.png"));
                Assert.True(InkAt((Bitmap)copy, new Rectangle(847, 334, 200, 25)));
                Assert.True(InkAt((Bitmap)copy, new Rectangle(410, 375, 200, 25)));
            }
        }

        [Fact]
        public void CodeCopyToBitmap_DrawsTheOrgCodeCopyFromTheKey()
        {
            using (new SampleKeys())
            {
                NORVOBEXCopyData data = new ReadXML().GetNORVOBEXCopyXML(SZCA_Com.GetCCCode());
                // A 700×600 page with a blank 200×60 image as the third argument; one rectangle
                // must contain dark pixels.
                Image copy = ImageCopy_COM.CodeCopyToBitmap(Blank(700, 600), data, Blank(200, 60));
                copy.Save(Path.Combine(Path.GetTempPath(), "CodeCopyToBitmap.png"));
                Assert.True(InkAt((Bitmap)copy, new Rectangle(140, 245, 200, 20)));
            }
        }

        private static Bitmap Blank(int width, int height)
        {
            // A new bitmap starts transparent black, whose brightness is 0, so without clearing to
            // white every pixel would count as ink.
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
            }
            return bmp;
        }

        private static bool InkAt(Bitmap bmp, Rectangle area)
        {
            // True at the first pixel with brightness below 0.5; an empty rectangle gives false.
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void NetcaCertificates_AreRegisteredInAndRemovedFromTheStore()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                // The store is a file in the key folder, one tab-separated line per certificate:
                // Base64 body, friendly name, provider.
                string store = Path.Combine(keys.Dir, "windows-my.store");
                CommonClass_COM.AddCertToIEStore("NETCA");
                string[] lines = File.ReadAllLines(store);
                Assert.Equal(2, lines.Length);
                // Both NETCA certificates are added, named "-加密" for encryption and "-签名" for
                // signing; removing them empties the file.
                Assert.Contains(lines, l => l.StartsWith(Body(keys.Read("NETCA", "enc.cer")) + "\t深圳市示例科技有限公司-加密\tNETCA CRYPTO RSA Cryptographic Provider"));
                Assert.Contains(lines, l => l.StartsWith(Body(keys.Read("NETCA", "sign.cer")) + "\t深圳市示例科技有限公司-签名\t"));
                CommonClass_COM.RemoveCertFromIEStore("NETCA");
                Assert.Empty(File.ReadAllLines(store));
            }
        }

        [Fact]
        public void GetLicUpdate_NETCA_SendsTheEncryptionCertificateAndSignDataToTheService()
        {
            using (SampleKeys keys = new SampleKeys())
            using (HttpListener listener = new HttpListener())
            {
                // Random.Next(1000) gives 0 to 999, so the port lies in 18000 to 18999.
                int port = 18000 + new Random().Next(1000);
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                string request = null;
                // Serves exactly one request: keeps its body in request and answers with a fixed
                // SOAP reply whose result must come back from GetLicUpdate_NETCA.
                Thread server = new Thread(() =>
                {
                    HttpListenerContext ctx = listener.GetContext();
                    request = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    byte[] reply = Encoding.UTF8.GetBytes(
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        "<UpdateGSXXResponse xmlns=\"http://tempuri.org/\"><UpdateGSXXResult>无需更新营业执照信息</UpdateGSXXResult></UpdateGSXXResponse></soap:Body></soap:Envelope>");
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.Close();
                });
                server.Start();
                // The private static web-service proxy is pointed at the local listener through
                // its Url property.
                FieldInfo field = typeof(LicAndCopyUpdate_COM).GetField("norvobexService", BindingFlags.NonPublic | BindingFlags.Static);
                object service = field.GetValue(null);
                service.GetType().GetProperty("Url").SetValue(service, "http://127.0.0.1:" + port + "/Service.asmx");

                Assert.Equal("无需更新营业执照信息", LicAndCopyUpdate_COM.GetLicUpdate_NETCA());
                // Waits up to 5 s for the server thread to finish before request is inspected.
                server.Join(5000);
                Assert.Contains("<UpdateGSXX xmlns=\"http://tempuri.org/\"><userInfo>", request);
                Assert.Contains("<CALX>NETCA</CALX>", request);
                Assert.Contains("<EncrytCert>" + Body(keys.Read("NETCA", "enc.cer")) + "</EncrytCert>", request);
                Assert.Contains("<SignData>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(keys.Read("NETCA", "licence.xml"))) + "</SignData>", request);
            }
        }

        #region LicAndCopyUpdate_COM 的 GDCA 副本写入
        [Fact]
        public void GdcaCopy_WithoutACachedPinUsesTheKeyAsLoggedInInsteadOfCrashing()
        {
            using (SampleKeys keys = new SampleKeys())
            {
                string record = keys.Read("GDCA", "orgcode.txt").Replace("李婉清", "李婉君");
                string envelope = Envelope.Seal(keys.Read("GDCA", "enc.cer"), Encoding.UTF8.GetBytes(record));
                // With a null password and no login the write fails; after a login in the test's
                // own domain the same call in the separate domain succeeds with 0.
                Assert.NotEqual(0, SetCopyGdcaInProgramDomain(envelope, null));
                Assert.True(GDCA_Com.GDCA_verifyPin("123456", false));
                Assert.Equal(0, SetCopyGdcaInProgramDomain(envelope, null));
                Assert.Equal("李婉君", new ReadXML().GetNORVOBEXCopyXML(GDCA_Com.GdcaGetCCCode()).FDDBR);
            }
        }
        #endregion

        // NETCA middleware handles and the key-selection form

        private static int NetcaHandles()
        {
            // Counts entries in the private static handles dictionary of the NETCA interop.
            FieldInfo handles = typeof(ValviRa.Windows.COM.NETCA.RegCACerts.Interop).GetField("handles", BindingFlags.NonPublic | BindingFlags.Static);
            return ((System.Collections.IDictionary)handles.GetValue(null)).Count;
        }

        [Fact]
        public void HashAllCertExtension_FreesTheCertificateHandles()
        {
            using (new SampleKeys("NETCA"))
            {
                int before = NetcaHandles();
                Assert.True(GetNetcaCerts.HashAllCertExtension("10000001", "2.5.29.15"));
                Assert.False(GetNetcaCerts.HashAllCertExtension("10000001", "1.2.3.4"));
                Assert.Equal(before, NetcaHandles());
            }
        }

        [Fact]
        public void NetcaSelectUSBKeyFrom_DisposeReleasesTheForm()
        {
            // Constructing and disposing the form needs no key.
            NetcaSelectUSBKeyFrom form = new NetcaSelectUSBKeyFrom();
            form.Dispose();
            Assert.True(form.IsDisposed);
        }
    }
}
