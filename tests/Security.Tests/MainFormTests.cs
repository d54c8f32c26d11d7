/*
 * Checks the main program's windows and its LicAndCopyUpdate service calls against a
 * NorvobexServer. FormMain must re-read the key after device-change messages. LicDownloadProcess
 * and UpdateShow must download or update a licence. GDCA writes run in a separate application
 * domain. The service must give the right status texts. Modal windows run through Drive, whose
 * timer performs the test's steps on the window thread and records any control change made from
 * another thread. PinEntry answers VerifyPin prompts the same way, and StandardError captures
 * messages written to descriptor 2 by redirecting it through libc.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ValviRa.Windows.COM.NETCA.EnvelopeDecrypt;
using ValviRa.Windows.MainForm;
using ValviRa.Windows.MainForm.NORVOBEXUpdate;
using ValviRa.Windows.MainForm.ToolbarForm;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// 007 主程序：主窗口找 Key、执照下载窗口、更新窗口，以及经 WCF 代理访问执照服务替身
    /// </summary>
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// Starts with no key. Each test inserts its own, and Dispose deletes them and clears the
        /// cached PIN.
        /// </summary>
        private readonly SampleKeys keys = SampleKeys.Empty();
        /// <summary>
        /// Set by Drive's handlers. The download tests assert that it stays false.
        /// </summary>
        private bool changedOffWindowThread;

        public MainFormTests()
        {
            NorvobexServer.RestoreAppConfig();
            // Forces LicAndCopyUpdate's static initialisation to run here, with the configuration
            // restored both before and after it, rather than at its first use inside a test.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(LicAndCopyUpdate).TypeHandle);
            NorvobexServer.RestoreAppConfig();
        }

        public void Dispose()
        {
            keys.Dispose();
            EnvelopOpeator.ClearCachePin();
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// 模态显示 form；每 100 毫秒调用一次 step（返回 true 时不再调用），30 秒后关闭窗口以免测试挂起。
        /// 窗口关闭、其中控件的显示或文字改变不在窗口线程上时置 changedOffWindowThread
        /// </summary>
        private DialogResult Drive(Form form, Func<bool> step)
        {
            // The deadline covers the whole dialog and is checked on every tick. Once it has
            // passed, the form is closed, which ends ShowDialog.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            bool done = false;
            // Drive runs on the thread that will run the modal loop, so this id is the window
            // thread that every change is compared against.
            int windowThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            // |= keeps the flag set once any change has come from another thread.
            EventHandler onChange = (s, e) => changedOffWindowThread |= System.Threading.Thread.CurrentThread.ManagedThreadId != windowThread;
            // FormClosing uses a different delegate type from EventHandler, so onChange is wrapped
            // in a lambda instead of being attached directly.
            form.FormClosing += (s, e) => onChange(s, e);
            // Recurses so that controls inside containers are watched too. Only controls that
            // exist at this point are hooked.
            void Watch(Control parent)
            {
                foreach (Control c in parent.Controls)
                {
                    c.VisibleChanged += onChange;
                    c.TextChanged += onChange;
                    Watch(c);
                }
            }
            Watch(form);
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += (s, e) =>
                {
                    // The timer is stopped for the length of the tick. A step that opens nested
                    // dialogs pumps messages, and this keeps the handler from being entered again
                    // until it restarts at the end.
                    timer.Stop();
                    if (DateTime.Now > deadline)
                    {
                        form.Close();
                        return;
                    }
                    // Once step has returned true it is no longer called, but the timer keeps
                    // running so the deadline still applies.
                    if (!done)
                    {
                        done = step();
                    }
                    timer.Start();
                };
                timer.Start();
                // ShowDialog runs the modal loop on this thread, and the ticks fire inside it. The
                // timer is disposed when the dialog returns.
                return form.ShowDialog();
            }
        }

        /// <summary>返回一个计时器：每 100 毫秒在打开的 PIN 窗口（VerifyPin）中输入 pin 并确定</summary>
        private static Timer PinEntry(string pin)
        {
            // The caller owns the returned timer and must dispose it to stop answering prompts.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Forms are matched by type name, and only a VerifyPin that is visible gets an
                    // answer.
                    if (form.GetType().Name == "VerifyPin" && form.Visible)
                    {
                        // Every direct text box of the prompt gets the pin, and then the form's
                        // AcceptButton, which must be a Button, is clicked.
                        foreach (Control c in form.Controls)
                        {
                            if (c is TextBox)
                            {
                                c.Text = pin;
                            }
                        }
                        ((Button)form.AcceptButton).PerformClick();
                        // At most one prompt is answered per tick. Returning at once also stops
                        // enumerating OpenForms after the click may have closed the prompt.
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// These bind to the C library by name, so StandardError needs a platform that provides
        /// libc.
        /// </summary>
        [DllImport("libc")]
        private static extern int dup(int fd);
        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);
        [DllImport("libc", CharSet = CharSet.Ansi)]
        private static extern int open(string path, int flags, int mode);
        [DllImport("libc")]
        private static extern int close(int fd);

        /// <summary>运行 action，返回其间写到标准错误的文字（user32 替身的 MessageBox 写在那里）</summary>
        private static string StandardError(Action action)
        {
            string file = Path.GetTempFileName();
            // Keeps a duplicate of descriptor 2 so that standard error can be restored afterwards.
            int saved = dup(2);
            int fd = open(file, 1 | 0x200, 0x180);
            // After dup2 the temporary file is reachable as descriptor 2, so the descriptor
            // returned by open is no longer needed and is closed.
            dup2(fd, 2);
            close(fd);
            try
            {
                action();
            }
            finally
            {
                // Restored in finally, so a failing action does not leave standard error pointing
                // at the file.
                dup2(saved, 2);
                close(saved);
            }
            // The file is read only after descriptor 2 has been restored, and it is deleted
            // afterwards.
            string text = File.ReadAllText(file);
            File.Delete(file);
            return text;
        }

        [Fact]
        public void MainWindow_LooksForTheKeyAgainOnDeviceChange()
        {
            // Insert returns the key folder, which is deleted further down and then inserted
            // again.
            string key = keys.Insert("GDCA-20000002");
            using (FormMain frm = new FormMain())
            {
                frm.Show();
                Label label_Key = Find<Label>(frm, "label_Key");
                Assert.Contains("GDCA", label_Key.Text);
                Assert.Contains("广州市示例贸易有限公司天河分公司", Find<Label>(frm, "label_Org").Text);

                Directory.Delete(key, true);
                // With the folder gone, a device-change message with wParam 0x8004 must make the
                // window report no USB key and disable button_Download.
                SendDeviceChange(frm, 0x8004);
                Assert.Contains("未检测到USBKey", label_Key.Text);
                Assert.False(Find<Button>(frm, "button_Download").Enabled);

                keys.Insert("GDCA-20000002");
                // After the key is inserted again, a message with wParam 0x8000 must bring the
                // GDCA label back.
                SendDeviceChange(frm, 0x8000);
                Assert.Contains("GDCA", label_Key.Text);
                frm.Close();
            }
        }

        /// <summary>经窗口系统把 WM_DEVICECHANGE 发给窗口</summary>
        private static void SendDeviceChange(Form form, int wParam)
        {
            // XplatUI and Msg are looked up by name inside the Windows Forms assembly. GetType
            // returns null if that assembly has no such type.
            Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo send = xplatUI.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
                null, new Type[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            // form.Handle creates the window if it does not exist yet. 0x0219 is converted to the
            // Msg enum so that the argument matches the reflected signature.
            send.Invoke(null, new object[] { form.Handle, Enum.ToObject(msg, 0x0219), new IntPtr(wParam), IntPtr.Zero });
        }

        [Fact]
        public void Download_RefusesAWrongPinThenWritesTheServersLicence()
        {
            string key = keys.Insert("NETCA-10000001");
            using (NorvobexServer server = new NorvobexServer())
            using (UiHelper ui = new UiHelper())
            using (LicDownloadProcess frm = new LicDownloadProcess("NETCA", "10000001"))
            {
                server.PointAt(typeof(LicAndCopyUpdate), "norvobexService");
                string before = File.ReadAllText(Path.Combine(key, "licence.xml"));
                string afterWrongPin = null;
                TextBox textBox_Pin = Find<TextBox>(frm, "textBox_Pin");
                // The step waits until textBox_Pin is visible. Then, in one tick, it tries a wrong
                // PIN followed by the key's real one.
                DialogResult result = Drive(frm, () =>
                {
                    if (!textBox_Pin.Visible)
                    {
                        return false;
                    }
                    textBox_Pin.Text = "000000";
                    Find<Button>(frm, "button_download").PerformClick();
                    // Read between the two clicks: the wrong PIN must leave licence.xml exactly as
                    // it was before.
                    afterWrongPin = File.ReadAllText(Path.Combine(key, "licence.xml"));
                    textBox_Pin.Text = File.ReadAllText(Path.Combine(key, "pin")).Trim();
                    Find<Button>(frm, "button_download").PerformClick();
                    return true;
                });

                // The dialog must end with OK, and every watched change must have happened on the
                // window thread.
                Assert.Equal(DialogResult.OK, result);
                Assert.False(changedOffWindowThread);
                Assert.Equal(before, afterWrongPin);
                Assert.Contains(ui.Texts, t => t.StartsWith("密码错误"));
                Assert.Contains("电子营业执照下载成功！", ui.Texts);
                string serverLicence = File.ReadAllText(Path.Combine(server.OrgDir(NorvobexServer.NetcaOrg), "licence.xml")).TrimEnd();
                Assert.Equal(serverLicence, File.ReadAllText(Path.Combine(key, "licence.xml")).TrimEnd());
            }
        }

        [Fact]
        public void Download_ServerNotRunningSaysTheRemoteServiceFailed()
        {
            keys.Insert("SZCA-30000003");
            // No server is started. The service is pointed at a URL from ClosedUrl, so the
            // download cannot reach it.
            NorvobexServer.PointAt(typeof(LicAndCopyUpdate), "norvobexService", NorvobexServer.ClosedUrl());
            DialogResult result = DialogResult.None;
            string errors = StandardError(() =>
            {
                using (LicDownloadProcess frm = new LicDownloadProcess("SZCA", ""))
                {
                    // The step never acts, so the outcome comes from the form alone. The 30-second
                    // deadline only keeps the test from hanging.
                    result = Drive(frm, () => false);
                }
            });
            Assert.Equal(DialogResult.Retry, result);
            Assert.False(changedOffWindowThread);
            // The failure text is looked for in standard error, not in a collected message list.
            Assert.Contains("远程服务链接失败，请查看网络是否正常连接", errors);
        }

        [Fact]
        public void Download_WithoutLicenceIsToldWhyByOrganisationType()
        {
            // A BJCA key is checked first. It is then replaced by an SZCA key whose organisation
            // has its licence deleted on the server, and each case expects its own explanation.
            string bjcaKey = keys.Insert("BJCA-40000004");
            using (NorvobexServer server = new NorvobexServer())
            {
                server.PointAt(typeof(LicAndCopyUpdate), "norvobexService");
                string errors = StandardError(() =>
                {
                    using (LicDownloadProcess frm = new LicDownloadProcess("BJCA", ""))
                    {
                        Drive(frm, () => false);
                    }
                });
                Assert.Contains("暂无您的电子执照信息，请先在商事登记公示平台查询到后再更新。", errors);

                // The BJCA folder is removed so that only the SZCA key is present for the second
                // case.
                Directory.Delete(bjcaKey, true);
                keys.Insert("SZCA-30000003");
                File.Delete(Path.Combine(server.OrgDir(NorvobexServer.SzcaOrg), "licence.xml"));
                errors = StandardError(() =>
                {
                    using (LicDownloadProcess frm = new LicDownloadProcess("SZCA", ""))
                    {
                        Drive(frm, () => false);
                    }
                });
                Assert.Contains("非企业（个体工商户），无此证照。", errors);
            }
        }

        [Fact]
        public void UpdateWindow_BringsTheKeyUpToDateThenNeedsNoUpdate()
        {
            string key = keys.Insert("NETCA-10000001");
            using (NorvobexServer server = new NorvobexServer())
            using (UpdateShow frm = new UpdateShow("NETCA", "10000001"))
            {
                server.PointAt(typeof(LicAndCopyUpdate), "norvobexService");
                Label label_Lic = Find<Label>(frm, "label_Lic");
                Button button_Update = Find<Button>(frm, "button_Update");
                string firstRun = null;
                // PinEntry answers each PIN prompt the update raises while the dialog runs. It is
                // disposed once Drive has returned.
                using (Timer pinEntry = PinEntry(File.ReadAllText(Path.Combine(key, "pin")).Trim()))
                {
                    Drive(frm, () =>
                    {
                        // Two clicks in one step: the first must update the key and the second
                        // must find nothing to update. The label is read between them.
                        button_Update.PerformClick();
                        firstRun = label_Lic.Text;
                        button_Update.PerformClick();
                        // Closing the form ends ShowDialog as soon as the step has run.
                        frm.Close();
                        return true;
                    });
                }

                Assert.Equal("电子营业执照：更新成功！", firstRun);
                string serverLicence = File.ReadAllText(Path.Combine(server.OrgDir(NorvobexServer.NetcaOrg), "licence.xml")).TrimEnd();
                Assert.Equal(serverLicence, File.ReadAllText(Path.Combine(key, "licence.xml")).TrimEnd());
                Assert.Equal("电子营业执照：无需更新营业执照信息", label_Lic.Text);
            }
        }

        /// <summary>
        /// 在 ApplicationBase 以分隔符结尾的应用程序域中（程序的域如此，GDCA 写入路径接在其后；测试宿主的不是）
        /// 先写执照再写副本，两次弹出的 PIN 窗口分别输入 pin、newPin，其间 Key 的 PIN 改为 newPin；返回两次写入的结果
        /// </summary>
        private static int[] WriteGdcaInProgramDomain(string key, string licence, string copy, string pin, string newPin)
        {
            // The arguments are the key folder, the licence envelope, the copy envelope, the first
            // PIN and the second PIN. WriteGdca reads them back as indices 0 to 4.
            return (int[])COMTests.InProgramDomain(WriteGdca, new[] { key, licence, copy, pin, newPin });
        }

        private static void WriteGdca()
        {
            // Runs inside the other application domain, so the arguments and the result travel
            // through the domain's data slots.
            string[] args = (string[])AppDomain.CurrentDomain.GetData("args");
            int[] result = new int[2];
            // Each write gets its own prompt answerer, holding the PIN the key accepts at that
            // moment.
            using (Timer pinEntry = PinEntry(args[3]))
            {
                result[0] = LicAndCopyUpdate.SetLic_GDCA(args[1], true);
            }
            // Rewriting the key's pin file between the two writes means the PIN used for the
            // licence no longer logs in. The copy write therefore has to prompt again and accept
            // newPin.
            File.WriteAllText(Path.Combine(args[0], "pin"), args[4] + "\n");
            using (Timer pinEntry = PinEntry(args[4]))
            {
                result[1] = LicAndCopyUpdate.SetCopy_GDCA(args[2], true);
            }
            // The two results are stored under "result", where the caller's side reads them as
            // int[].
            AppDomain.CurrentDomain.SetData("result", result);
        }

        [Fact]
        public void GdcaCopy_AsksForThePinWhenTheStoredOneNoLongerLogsIn()
        {
            string key = keys.Insert("GDCA-20000002");
            string cert = File.ReadAllText(Path.Combine(key, "enc.cer"));
            // The licence and the record get the same small address change, so a written record
            // can be told apart from the original.
            string licence = File.ReadAllText(Path.Combine(key, "licence.xml")).Replace("2808室", "2809室");
            string record = File.ReadAllText(Path.Combine(key, "orgcode.txt")).Replace("2808室", "2809室");
            // Both payloads are sealed to the key's encryption certificate before they are
            // written.
            int[] result = WriteGdcaInProgramDomain(key, UsbKeyStubs.Envelope.Seal(cert, Encoding.UTF8.GetBytes(licence)),
                UsbKeyStubs.Envelope.Seal(cert, Encoding.UTF8.GetBytes(record)), File.ReadAllText(Path.Combine(key, "pin")).Trim(), "654321");

            // Both writes must return 0, and orgcode.txt must then contain the changed address.
            Assert.Equal(new[] { 0, 0 }, result);
            Assert.Contains("2809室", File.ReadAllText(Path.Combine(key, "orgcode.txt")));
        }

        [Fact]
        public void LicAndCopyUpdate_GetsASealedLicenceTheServiceTextsOrNull()
        {
            string key = keys.Insert("SZCA-30000003");
            using (NorvobexServer server = new NorvobexServer())
            {
                server.PointAt(typeof(LicAndCopyUpdate), "norvobexService");
                string sealedLicence = LicAndCopyUpdate.DownloadLic_SZCA();
                Assert.False(string.IsNullOrEmpty(sealedLicence));
                // The downloaded licence must be non-empty and must not contain the plain
                // BusinessLicence element.
                Assert.DoesNotContain("BusinessLicence", sealedLicence);

                // The three status texts are then checked in turn. The order matters because each
                // step removes more from the server: first the licence file, then the organisation
                // folder.
                File.Copy(Path.Combine(server.OrgDir(NorvobexServer.SzcaOrg), "licence.xml"), Path.Combine(key, "licence.xml"), true);
                Assert.Equal("无需更新营业执照信息", LicAndCopyUpdate.GetLicUpdate_SZCA());
                File.Delete(Path.Combine(server.OrgDir(NorvobexServer.SzcaOrg), "licence.xml"));
                Assert.Equal("未获取到执照信息.", LicAndCopyUpdate.GetLicUpdate_SZCA());
                Directory.Delete(server.OrgDir(NorvobexServer.SzcaOrg), true);
                Assert.Equal("代码库中未获取到该机构信息", LicAndCopyUpdate.GetLicUpdate_SZCA());
            }
            // Once the server has been disposed, pointing at a closed URL must make the query
            // return null.
            NorvobexServer.PointAt(typeof(LicAndCopyUpdate), "norvobexService", NorvobexServer.ClosedUrl());
            Assert.Null(LicAndCopyUpdate.GetLicUpdate_SZCA());
        }
    }
}
