/*
 * Runs BusinessLicense.exe's Main in a fresh application domain rooted at the test bin folder, on
 * an STA thread, with USBKEY_DIR pointing at a temporary Key folder that is deleted afterwards. A
 * BusinessLicenseDriver created inside that domain starts a WinForms timer before calling Main.
 * Its ticks find the licence window, record its type name and visible labels, carry out the job
 * (show, details, export or print), and close the window so Main returns. The tests then assert on
 * the returned strings, or on dark pixels in the image the job wrote.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// 001 BusinessLicense：在单独的应用程序域中运行 bin/BusinessLicense.exe 的 Main（入口程序集即该程序，
    /// 它的内嵌底图由此可读），由 BusinessLicenseDriver 操作打开的窗口并记下所见
    /// </summary>
    public class BusinessLicenseTests
    {
        /// <summary>
        /// Folder of the test assembly: BusinessLicense.exe, its .config and the usbkey sample
        /// folders are read from here, and it becomes the ApplicationBase of each child domain.
        /// </summary>
        private static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(BusinessLicenseTests).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// The fixed values (address, 张三, 100万元) are what Details_ListsLicenceFields looks for, and
        /// regNo is reused as USCI and in the barcode URL. Values are inserted unescaped, so test
        /// data must not contain XML markup characters.
        /// </summary>
        private static string LicenceXml(string regNo, string name, string entType, string entType2)
        {
            return "<BusinessLicence><BaseInfo><EntRegNO>" + regNo + "</EntRegNO><EntName>" + name + "</EntName>" +
                "<Addr>深圳市福田区示例路1号</Addr><LeRepName>张三</LeRepName><RegCap>100万元</RegCap>" +
                "<EntTypeCode2>" + entType2 + "</EntTypeCode2><EntTypeCode>" + entType + "</EntTypeCode>" +
                "<EstDate>2015-03-08</EstDate><AuthDate>2018-03-08</AuthDate><USCI>" + regNo + "</USCI>" +
                "<BARCODESINFO>http://127.0.0.1/lic?id=" + regNo + "</BARCODESINFO><ZZQFRQ>2018-03-08</ZZQFRQ>" +
                "</BaseInfo><Signature><SignatureValue>c2ln</SignatureValue></Signature></BusinessLicence>";
        }

        /// <summary>命令行参数 注册号@Base64(执照XML)</summary>
        private static string Arg(string regNo, string name, string entType, string entType2 = "")
        {
            // Example: Arg("4403", ...) gives "4403@" followed by the Base64 of the XML's
            // Encoding.Default bytes, the same encoding KeyDir uses for licence.xml.
            return regNo + "@" + Convert.ToBase64String(Encoding.Default.GetBytes(LicenceXml(regNo, name, entType, entType2)));
        }

        /// <summary>临时 Key 目录：复制一把样例 Key 并写入执照</summary>
        private static string KeyDir(string sampleKey, string licenceXml)
        {
            string root = Path.Combine(Path.GetTempPath(), "lic001-" + Guid.NewGuid().ToString("N"));
            // With sampleKey null, only the empty root is created, leaving no Key folder under
            // USBKEY_DIR; Run uses this when it is given no folder.
            if (sampleKey != null)
            {
                string key = Path.Combine(root, sampleKey);
                Directory.CreateDirectory(key);
                // Copies every file of bin/usbkey/<sampleKey> (for example BJCA-40000004), then
                // writes licence.xml over any copied one.
                foreach (string file in Directory.GetFiles(Path.Combine(Bin, "usbkey", sampleKey)))
                {
                    File.Copy(file, Path.Combine(key, Path.GetFileName(file)));
                }
                File.WriteAllText(Path.Combine(key, "licence.xml"), licenceXml, Encoding.Default);
            }
            Directory.CreateDirectory(root);
            return root;
        }

        /// <summary>在 STA 线程上运行程序一次，返回窗口类型、可见的文字和提示框文字</summary>
        private static List<string> Run(string job, string keyDir, string outFile, params string[] args)
        {
            // An empty folder is made when none is given, so USBKEY_DIR points at an existing
            // folder and the delete below has something to remove.
            keyDir = keyDir ?? KeyDir(null, null);
            Environment.SetEnvironmentVariable("USBKEY_DIR", keyDir);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Bin;
            setup.ConfigurationFile = Path.Combine(Bin, "BusinessLicense.exe.config");
            AppDomain domain = AppDomain.CreateDomain("BusinessLicense", null, setup);
            // The driver lives in the child domain and is used through a proxy, so its Run,
            // Application.OpenForms and the ExecuteAssembly call all act in the program's domain.
            BusinessLicenseDriver driver = (BusinessLicenseDriver)domain.CreateInstanceAndUnwrap(
                typeof(BusinessLicenseDriver).Assembly.FullName, typeof(BusinessLicenseDriver).FullName);
            string[] seen = null;
            Exception error = null;
            // WinForms windows and modal forms need a single-threaded apartment, hence this STA
            // thread. Its exception is kept and asserted null below instead of being lost on the
            // thread.
            Thread thread = new Thread(() =>
            {
                try
                {
                    seen = driver.Run(Path.Combine(Bin, "BusinessLicense.exe"), args, job, outFile);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The driver closes the window after about 60 ticks of 300 ms (roughly 18 s once it is
            // visible), well under this 60 s limit.
            Assert.True(thread.Join(60000), "程序窗口未关闭");
            // Removed before the error checks, so a failed run still cleans up its Key folder; a
            // timeout above skips this.
            Directory.Delete(keyDir, true);
            Assert.Null(error);
            Assert.DoesNotContain(seen, s => s.StartsWith("异常:"));
            return new List<string>(seen);
        }

        [Fact]
        public void CommandLineLicence_ShowsInLicenceWindow()
        {
            // seen[0] is the window type name the driver records first. No "消息:" entry means
            // UiHelper reported no message text.
            List<string> seen = Run("show", null, null, Arg("440301106789012", "深圳市示例科技有限公司", "有限责任公司"));
            Assert.Equal("ElectronicLicense", seen[0]);
            Assert.Contains("深圳市示例科技有限公司", seen);
            Assert.Contains("有限责任公司", seen);
            Assert.DoesNotContain(seen, s => s.StartsWith("消息:"));
        }

        [Fact]
        public void UsciNumber_OpensVerticalLicenceAndPrintsItWithQrCode()
        {
            string png = Path.Combine(Path.GetTempPath(), "lic001-vert-" + Guid.NewGuid().ToString("N") + ".png");
            // An 18-digit number is expected to open the vertical RectangleLicense window, which
            // PrintTo renders on an 827×1169 page.
            List<string> seen = Run("print", null, png, Arg("914403001234567890", "深圳市示例竖版有限公司", "有限责任公司"));
            Assert.Equal("RectangleLicense", seen[0]);
            Assert.Contains("914403001234567890", seen);
            // On that page the area starts at 827*664/3307=166 and 1169*3960/4677=989 and is
            // 82×83. CountDark samples 41×42=1722 points there, and more than 50 of them must be
            // dark.
            using (Bitmap page = new Bitmap(png))
            {
                // 二维码画在副本左下方（底图 664,3960 起），缩到纸上后那里有黑色模块
                Assert.True(CountDark(page, new Rectangle(page.Width * 664 / 3307, page.Height * 3960 / 4677, page.Width / 10, page.Height / 14)) > 50);
            }
            File.Delete(png);
        }

        [Fact]
        public void NoArgument_ShowsLicenceOfInsertedBjcaKey()
        {
            string xml = LicenceXml("440301606789015", "福田区示例便利店", "个体", "");
            // No command-line argument, so the licence has to come from licence.xml in the copied
            // BJCA-40000004 folder.
            List<string> seen = Run("show", KeyDir("BJCA-40000004", xml), null);
            Assert.Equal("ElectronicLicense", seen[0]);
            Assert.Contains("福田区示例便利店", seen);
        }

        [Fact]
        public void ShortRegistrationNumber_StillOpensLicenceWindow()
        {
            List<string> seen = Run("show", null, null, Arg("4403", "深圳市示例短号公司", "有限责任公司"));
            Assert.Equal("ElectronicLicense", seen[0]);
            Assert.Contains("深圳市示例短号公司", seen);
        }

        [Fact]
        public void Details_ListsLicenceFields()
        {
            List<string> seen = Run("details", null, null, Arg("440301106789012", "深圳市示例科技有限公司", "有限责任公司"));
            Assert.Contains("详情:名称=深圳市示例科技有限公司", seen);
            Assert.Contains("详情:法定代表人=张三", seen);
            Assert.Contains("详情:注册资本=100万元", seen);
        }

        [Fact]
        public void Export_WritesCopyImage()
        {
            string jpg = Path.Combine(Path.GetTempPath(), "lic001-export-" + Guid.NewGuid().ToString("N") + ".jpg");
            Run("export", null, jpg, Arg("440301106789013", "深圳市示例科技有限公司福田分公司", "有限责任分公司"));
            using (Bitmap copy = new Bitmap(jpg))
            {
                Assert.Equal(new Size(1169, 827), copy.Size);
                // The sampled area 400..899 × 360..579 gives 250×110=27500 samples, of which more
                // than 100 must be dark.
                Assert.True(CountDark(copy, new Rectangle(400, 360, 500, 220)) > 100);
            }
            File.Delete(jpg);
        }

        [Fact]
        public void Print_UsesTemplateOfEntTypeCodeNotEntTypeCode2()
        {
            // 个体的副本底图（getigongshang，#F0DCE8）；EntTypeCode2 不应把它换成分支机构的底图（#E8F0DC）
            string png = Path.Combine(Path.GetTempPath(), "lic001-print-" + Guid.NewGuid().ToString("N") + ".png");
            Run("print", null, png, Arg("440301606789015", "福田区示例便利店", "个体", "外商投资合伙企业分支机构"));
            using (Bitmap page = new Bitmap(png))
            {
                // At (20,20) the template colour decides: #F0DCE8 has R 240 > G 220, while #E8F0DC
                // has R 232 < G 240. So R > G means the 个体 template was used.
                Color c = page.GetPixel(20, 20);
                Assert.True(c.R > c.G, "底图颜色 " + c);
                Assert.True(CountDark(page, new Rectangle(0, 0, page.Width, page.Height)) > 100);
            }
            File.Delete(png);
        }

        /// <summary>
        /// Samples every second column and row, so a 4×4 area checks 4 pixels. A pixel counts when
        /// its HSL lightness from GetBrightness is below 0.3.
        /// </summary>
        private static int CountDark(Bitmap bmp, Rectangle area)
        {
            int dark = 0;
            for (int x = area.Left; x < area.Right; x += 2)
            {
                for (int y = area.Top; y < area.Bottom; y += 2)
                {
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.3f)
                    {
                        dark++;
                    }
                }
            }
            return dark;
        }
    }

    /// <summary>
    /// 在程序的应用程序域中运行 Main，并按 job 操作打开的窗口：show 记下后关闭；details 点“查看详情”；
    /// export 点“导出”并在保存对话框中填文件名；print 把打印页画到图片上
    /// </summary>
    public class BusinessLicenseDriver : MarshalByRefObject
    {
        private readonly List<string> seen = new List<string>();
        private int ticks = 0;
        private bool clicked = false;

        /// <summary>
        /// A WinForms timer ticks only while a message loop runs on this thread, so Step runs while
        /// Main shows its windows. ExecuteAssembly returns when Main returns, and the timer is
        /// stopped then; UiHelper texts are added afterwards, so "消息:" entries follow all window
        /// entries.
        /// </summary>
        public string[] Run(string exe, string[] args, string job, string outFile)
        {
            using (UiHelper ui = new UiHelper())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 300;
                timer.Tick += (s, e) => Step(job, outFile);
                timer.Start();
                AppDomain.CurrentDomain.ExecuteAssembly(exe, args);
                timer.Stop();
                foreach (string text in ui.Texts)
                {
                    seen.Add("消息:" + text);
                }
            }
            return seen.ToArray();
        }

        /// <summary>
        /// main is the licence window, found by type name. other is the last open form that is
        /// neither it nor a MessageBoxForm, such as the details or save form.
        /// </summary>
        private void Step(string job, string outFile)
        {
            Form main = null;
            Form other = null;
            foreach (Form form in Application.OpenForms)
            {
                string name = form.GetType().Name;
                if (name == "ElectronicLicense" || name == "RectangleLicense")
                {
                    main = form;
                }
                else if (name != "MessageBoxForm")
                {
                    other = form;
                }
            }
            // ticks rises only on ticks where the window is visible. The first such tick stops at
            // 1, giving the window one more interval before its texts are read at tick 2.
            if (main == null || !main.Visible || ++ticks < 2)
            {
                return;
            }
            if (ticks == 2)
            {
                seen.Add(main.GetType().Name);
                Collect(main, seen, "");
            }
            // Fallback: after 60 visible ticks (about 18 s) the window is closed whatever the job,
            // so Main returns before the test's 60 s wait ends.
            if (ticks > 60 || job == "show")
            {
                main.Close();
            }
            else if (job == "print")
            {
                // Reflection wraps exceptions from the print handler in TargetInvocationException.
                // The inner message becomes an "异常:" entry, which makes Run's assertion fail.
                try
                {
                    PrintTo(main, outFile);
                }
                catch (TargetInvocationException ex)
                {
                    seen.Add("异常:" + ex.InnerException.Message);
                }
                main.Close();
            }
            else if (other != null && job == "details")
            {
                Collect(other, seen, "详情:");
                other.Close();
            }
            else if (other != null && job == "export")
            {
                Control fileName = Find(other, c => c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
                fileName.Text = outFile;
                // Repeated on every tick while the save form stays open. Once it closes, other is
                // null and the last branch closes the window.
                other.AcceptButton.PerformClick();
            }
            else if (!clicked)
            {
                clicked = true;
                Button button = (Button)Find(main, c => c.Name == (job == "details" ? "btn_DetailedInfor" : "btn_Export"));
                // BeginInvoke posts the click, so a modal form it opens runs after this tick
                // handler returns rather than inside it. Timer ticks keep arriving through the
                // modal loop.
                main.BeginInvoke((Action)(() => button.PerformClick()));
            }
            else if (other == null)
            {
                main.Close();
            }
        }

        /// <summary>打印页（A4 横或竖，百分之一英寸）画到位图上，存为 PNG</summary>
        private static void PrintTo(Form main, string outFile)
        {
            // Takes the window's private printDocument1 and calls the protected OnPrintPage
            // directly, so its PrintPage handlers draw onto the bitmap without a printer. Only one
            // page is drawn, whatever HasMorePages is set to; 827×1169 hundredths of an inch is
            // A4.
            PrintDocument doc = (PrintDocument)main.GetType().GetField("printDocument1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            bool vertical = main.GetType().Name == "RectangleLicense";
            Rectangle page = vertical ? new Rectangle(0, 0, 827, 1169) : new Rectangle(0, 0, 1169, 827);
            using (Bitmap bmp = new Bitmap(page.Width, page.Height))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                MethodInfo onPrintPage = typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance);
                onPrintPage.Invoke(doc, new object[] { new PrintPageEventArgs(g, page, page, doc.DefaultPageSettings) });
                bmp.Save(outFile, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        /// <summary>
        /// Depth-first: visible labels give their text, and ListView items give "item=second
        /// column", so each item needs at least two subitems. Every control is searched for
        /// children.
        /// </summary>
        private static void Collect(Control parent, List<string> texts, string prefix)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Label && c.Visible)
                {
                    texts.Add(prefix + c.Text);
                }
                else if (c is ListView)
                {
                    foreach (ListViewItem item in ((ListView)c).Items)
                    {
                        texts.Add(prefix + item.Text + "=" + item.SubItems[1].Text);
                    }
                }
                Collect(c, texts, prefix);
            }
        }

        /// <summary>
        /// Searches depth-first in Controls order and returns the first match, or null when nothing
        /// matches.
        /// </summary>
        private static Control Find(Control parent, Predicate<Control> match)
        {
            foreach (Control c in parent.Controls)
            {
                if (match(c))
                {
                    return c;
                }
                Control found = Find(c, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
