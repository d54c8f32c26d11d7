/*
 * Tests the update-package download form against an in-process HttpListener on a free loopback
 * port. The listener serves a 300,000-byte seeded random package instantly under /pkg/, slowly
 * under /slow/, and returns 404 for any other path. Each test shows the form modally through Run,
 * which sets the form's URL and target directory and calls a test callback every 50 ms. Run also
 * records whether the rate label, the progress picture or closing ever change off the window
 * thread, then waits for the form's worker thread to finish. The tests check DownLoadOk, the saved
 * bytes, the "100%" label and that no file remains after a close or a confirmed cancel.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using updateNORVOBEX;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// 008 升级包下载：本机 127.0.0.1 上的 HttpListener 提供升级包，下载窗体照程序的方式运行。
    /// </summary>
    public class UpdateNORVOBEXTests : IDisposable
    {
        private readonly byte[] package = new byte[300000];
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
        private bool changedOffWindowThread;

        public UpdateNORVOBEXTests()
        {
            // Seed 8 fills the package with random bytes, and File.ReadAllBytes output is compared
            // with it byte for byte.
            new Random(8).NextBytes(package);
            Directory.CreateDirectory(dir);
            // Port 0 lets the OS pick a free port; the probe is stopped so the HttpListener prefix
            // can use it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            // A background thread keeps a blocked GetContext from holding the test process open.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // /pkg/ 下立即发完，/slow/ 下每 10 KB 停 100 ms，其余 404
        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext throws once Dispose closes the listener, and the return ends the
                    // serving thread.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                bool slow = path.StartsWith("/slow/");
                if (!slow && !path.StartsWith("/pkg/"))
                {
                    context.Response.StatusCode = 404;
                    context.Response.ContentLength64 = 0;
                    context.Response.Close();
                    continue;
                }
                // The full length is declared before any bytes are sent, including on the slow
                // path.
                context.Response.ContentLength64 = package.Length;
                try
                {
                    // 300,000 bytes in 10,000-byte chunks makes 30 writes; on /slow/ each write is
                    // followed by a 100 ms sleep, about 3 s in total, which gives callbacks time
                    // to act mid-download.
                    for (int i = 0; i < package.Length; i += 10000)
                    {
                        context.Response.OutputStream.Write(package, i, Math.Min(10000, package.Length - i));
                        context.Response.OutputStream.Flush();
                        if (slow)
                        {
                            Thread.Sleep(100);
                        }
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // A write that fails, for example after the client drops the connection,
                    // aborts only this response, and the loop then waits for the next request.
                    context.Response.Abort();
                }
            }
        }

        private DownLoadForm Run(string path, Action<DownLoadForm> whileRunning)
        {
            DownLoadForm form = new DownLoadForm();
            form._norvobexUrl = url + path;
            form._strExeDir = dir;
            // 进度条、百分比和窗体的关闭只应在窗体线程上发生
            int windowThread = Thread.CurrentThread.ManagedThreadId;
            // The |= keeps the flag true once any change is seen off the thread that created the
            // form.
            EventHandler onChange = (s, e) => changedOffWindowThread |= Thread.CurrentThread.ManagedThreadId != windowThread;
            form.Controls.Find("label_Rate", true)[0].TextChanged += onChange;
            form.Controls.Find("pictureBox_proload", true)[0].SizeChanged += onChange;
            form.FormClosing += (s, e) => onChange(s, e);
            // A WinForms timer ticks through the message loop that ShowDialog runs, so
            // whileRunning runs on the window thread and only while the dialog is pumping
            // messages.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) => whileRunning(form);
            timer.Start();
            form.ShowDialog();
            timer.Stop();
            // 等下载线程结束并处理完它投递的消息，免得它还在下载时下一个测试重置共用的中止标志
            Thread worker = (Thread)typeof(DownLoadForm).GetField("m_thread",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            // Messages are pumped while the worker lives so any invokes it posts can run; the
            // final DoEvents handles messages posted just before it ended.
            while (worker.IsAlive)
            {
                Application.DoEvents();
            }
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void DownLoadForm_SavesThePackageUnderItsNameWithFullProgressOnTheWindowThread()
        {
            DownLoadForm form = Run("pkg/ODCSetup.exe", f => { });
            Assert.True(form.DownLoadOk);
            Assert.Equal(package, File.ReadAllBytes(Path.Combine(dir, "ODCSetup.exe")));
            Assert.Equal("100%", form.Controls.Find("label_Rate", true)[0].Text);
            Assert.False(changedOffWindowThread);
        }

        [Fact]
        public void DownLoadForm_MissingPackageIsNoSuccess()
        {
            DownLoadForm form = Run("none/ODCSetup.exe", f => { });
            Assert.False(form.DownLoadOk);
            Assert.False(File.Exists(Path.Combine(dir, "ODCSetup.exe")));
        }

        [Fact]
        public void DownLoadForm_ClosingDuringSlowDownloadStopsAndLeavesNoFile()
        {
            string file = Path.Combine(dir, "ODCSetup.exe");
            DownLoadForm form = Run("slow/ODCSetup.exe", f =>
            {
                // The Visible check stops repeated Close calls, since the timer keeps ticking
                // until ShowDialog returns.
                if (File.Exists(file) && new FileInfo(file).Length > 0 && f.Visible)
                {
                    f.Close();
                }
            });
            Assert.False(form.DownLoadOk);
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void DownLoadForm_CancelConfirmedDuringSlowDownloadStaysCancelled()
        {
            string file = Path.Combine(dir, "ODCSetup.exe");
            bool pressed = false;
            DownLoadForm form;
            // 确认框的模态循环中 Run 的计时器不再触发，由另一个计时器回答“是”
            using (System.Windows.Forms.Timer yes = new System.Windows.Forms.Timer { Interval = 50 })
            {
                // Setting DialogResult to Yes on the first open form whose type name is
                // MessageBoxForm closes that modal box with a yes answer.
                yes.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms)
                    {
                        if (box.GetType().Name == "MessageBoxForm")
                        {
                            box.DialogResult = DialogResult.Yes;
                            return;
                        }
                    }
                };
                yes.Start();
                form = Run("slow/ODCSetup.exe", f =>
                {
                    // The pressed flag makes sure cancel is clicked only once, once some bytes
                    // have reached the file.
                    if (!pressed && File.Exists(file) && new FileInfo(file).Length > 0)
                    {
                        pressed = true;
                        ((Button)f.Controls.Find("button_Cancel", true)[0]).PerformClick();
                    }
                });
            }
            Assert.False(form.DownLoadOk);
            // Cancel stays the form's result even though the download was in progress when the
            // user confirmed.
            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            Assert.False(changedOffWindowThread);
            Assert.False(File.Exists(file));
        }

        public void Dispose()
        {
            // Closing the listener makes GetContext throw, which ends Serve; the temporary
            // directory is then removed with everything in it.
            listener.Close();
            Directory.Delete(dir, true);
        }
    }
}
