/*
 * Runs a separate service process for tests: it copies the service-data folder next to the test
 * binaries into a new temporary folder and starts the service on a free loopback port with that
 * copy. Startup blocks until the service's first stdout line contains "listening", and a
 * background thread then drains the rest of its output. Dispose kills the process if it is still
 * running and deletes the copy. The static PointAt finds a static proxy field by reflection and
 * either sets its Url property or replaces it with a new client whose endpoint address is the URL.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace Security.Tests
{
    /// <summary>
    /// 测试用执照服务：在空闲的本机端口上启动 bin/NorvobexService.exe（Mono 下经 mono），
    /// 数据为 stubs/service-data 的临时副本，Dispose 时停止服务并删除副本。
    /// <code>
    /// using (var server = new NorvobexServer())
    /// {
    ///     server.PointAt(typeof(LicAndCopyUpdate_COM), "norvobexService");   // 把类中静态代理字段指向本服务
    ///     Directory.Delete(server.OrgDir(NorvobexServer.NetcaOrg), true);       // 需要时改动临时数据
    ///     ...
    /// }
    /// </code>
    /// Url：服务地址（http://127.0.0.1:端口/Service.asmx）；DataDir：临时数据目录；OrgDir(代码)：某机构的目录；
    /// PointAt(类型, 字段名)：ASMX 代理改 Url，WCF 代理（ClientBase）换成按终结点配置 ServiceSoap 新建、地址为 Url 的实例（测试的配置文件中要有该终结点）；
    /// 之前先换回程序配置（RestoreAppConfig），代理调用时读得到测试配置中的服务账号；
    /// NorvobexServer.ClosedUrl()：一个没有服务监听的本机地址，PointAt(类型, 字段名, NorvobexServer.ClosedUrl()) 测服务未启动。
    /// </summary>
    public sealed class NorvobexServer : IDisposable
    {
        /// <summary>service-data 中 NETCA、SZCA 样例 Key 的机构目录名</summary>
        public const string NetcaOrg = "91440300MA5D00001A";
        public const string SzcaOrg = "440301103456789";

        private readonly Process process;

        public readonly string DataDir;
        public readonly string Url;

        public NorvobexServer()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // A GUID in "N" format gives each instance its own copy, so a test can change or
            // delete organisation folders without touching the originals or another server's data.
            DataDir = Path.Combine(Path.GetTempPath(), "service-data-" + Guid.NewGuid().ToString("N"));
            CopyDir(Path.Combine(bin, "service-data"), DataDir);
            // The service gets the port as its first argument and the quoted data directory as its
            // second; the quotes keep paths with spaces intact.
            int port = FreePort();
            Url = "http://127.0.0.1:" + port + "/Service.asmx";

            string exe = Path.Combine(bin, "NorvobexService.exe");
            // Under Mono the executable is run through the mono command, with the quoted exe path
            // placed before the same arguments.
            bool mono = Type.GetType("Mono.Runtime") != null;
            string args = port + " \"" + DataDir + "\"";
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\" " + args : args);
            // Shell execute must be off for standard output to be redirected.
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.CreateNoWindow = true;
            process = Process.Start(psi);
            // Blocks until the service writes a line; a null result means stdout closed with no
            // output at all.
            string line = process.StandardOutput.ReadLine();
            if (line == null || !line.Contains("listening"))
            {
                // The caller's using block never receives the object, so the process and the
                // copied data are cleaned up here before throwing.
                Dispose();
                throw new InvalidOperationException("执照服务替身未能启动：" + line);
            }
            // Draining the remaining output keeps the service from stalling on a full pipe, and
            // the background flag lets the test process exit without waiting on this reader.
            new System.Threading.Thread(() => process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        /// <summary>临时数据中某机构（统一社会信用代码或注册号）的目录</summary>
        public string OrgDir(string code)
        {
            return Path.Combine(DataDir, code);
        }

        /// <summary>把 owner 类的静态代理字段 field 指向本服务</summary>
        public void PointAt(Type owner, string field)
        {
            PointAt(owner, field, Url);
        }

        /// <summary>把 owner 类的静态代理字段 field 指向 url</summary>
        public static void PointAt(Type owner, string field, string url)
        {
            FieldInfo fi = owner.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            object client = fi.GetValue(null);
            RestoreAppConfig();
            // ASMX proxies expose Url, so the existing object is kept and only its address
            // changes.
            PropertyInfo urlProp = client.GetType().GetProperty("Url");
            if (urlProp != null)
            {
                urlProp.SetValue(client, url, null);
                return;
            }
            // WCF path: a new client is built from the "ServiceSoap" endpoint configuration, and
            // its Address is replaced with a new EndpointAddress(url). EndpointAddress is looked
            // up in the endpoint's own assembly, so no compile-time reference to the WCF library
            // is needed.
            object fresh = Activator.CreateInstance(client.GetType(), "ServiceSoap");
            object freshEndpoint = fresh.GetType().GetProperty("Endpoint").GetValue(fresh, null);
            Type addressType = freshEndpoint.GetType().Assembly.GetType("System.ServiceModel.EndpointAddress");
            freshEndpoint.GetType().GetProperty("Address").SetValue(freshEndpoint, Activator.CreateInstance(addressType, url), null);
            fi.SetValue(null, fresh);
        }

        /// <summary>
        /// Mono 下第一个 ASMX 代理建立时把进程的配置换成 Web 配置，测试进程（没有入口程序集）随后读不到
        /// 测试配置中的 ServiceSoap 终结点和 appSettings；换回读程序配置文件的配置
        /// </summary>
        public static void RestoreAppConfig()
        {
            Type manager = Type.GetType("System.Configuration.ConfigurationManager, System.Configuration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            FieldInfo configSystem = manager.GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            // The swap happens only when the current system is HttpConfigurationSystem; otherwise
            // nothing changes, so repeated calls are harmless.
            if (configSystem != null && configSystem.GetValue(null).GetType().Name == "HttpConfigurationSystem")
            {
                // The true argument allows the non-public constructor to be used.
                configSystem.SetValue(null, Activator.CreateInstance(manager.Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
            }
        }

        /// <summary>一个没有服务监听的本机地址</summary>
        public static string ClosedUrl()
        {
            return "http://127.0.0.1:" + FreePort() + "/Service.asmx";
        }

        private static int FreePort()
        {
            // Binding to port 0 makes the OS choose a free port; it is read back and released
            // right away.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static void CopyDir(string from, string to)
        {
            // Each recursion level creates its target folder first, so File.Copy always writes
            // into a folder that exists.
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
            {
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            }
            foreach (string d in Directory.GetDirectories(from))
            {
                CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
            }
        }

        public void Dispose()
        {
            try
            {
                // An InvalidOperationException from HasExited or Kill is swallowed, so the data
                // directory is still deleted.
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            // The existence check lets Dispose run after a failed start even if the copy was never
            // completed.
            if (Directory.Exists(DataDir))
            {
                Directory.Delete(DataDir, true);
            }
        }
    }
}
