/*
 * Checks the static update calls of LicAndCopyUpdate_COM against a NorvobexServer. The service
 * field is pointed at the server, then GetLicUpdate_NETCA or GetLicUpdate_SZCA returns either a
 * sealed licence or a status text, and SetLic_NETCA writes a returned envelope to the key. Each
 * test inserts one sample key folder and reads or changes its pin and licence.xml files directly.
 * The server's per-organisation folders are trimmed to produce each status text. Dispose removes
 * the keys and clears the cached PIN, so no PIN carries over into the next test.
 */
using System;
using System.IO;
using ValviRa.Windows.COM;
using ValviRa.Windows.COM.NETCA.EnvelopeDecrypt;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// 003 的执照更新（LicAndCopyUpdate_COM）经 ASMX 代理访问执照服务替身
    /// </summary>
    public class LicAndCopyUpdateComTests : IDisposable
    {
        /// <summary>
        /// Starts with no key. Each test inserts the one it needs, and Insert returns that key's
        /// folder.
        /// </summary>
        private readonly SampleKeys keys = SampleKeys.Empty();

        public void Dispose()
        {
            keys.Dispose();
            EnvelopOpeator.ClearCachePin();
        }

        [Fact]
        public void NetcaLicenceUpdate_WritesTheServersNewerLicenceToTheKey()
        {
            string key = keys.Insert("NETCA-10000001");
            using (NorvobexServer server = new NorvobexServer())
            {
                // The type's norvobexService is pointed at this server before any update call is
                // made.
                server.PointAt(typeof(LicAndCopyUpdate_COM), "norvobexService");
                string envelope = LicAndCopyUpdate_COM.GetLicUpdate_NETCA();

                // The key's PIN is cached from its pin file before the envelope is written.
                // Dispose clears it again.
                EnvelopOpeator.SetCachePin(File.ReadAllText(Path.Combine(key, "pin")).Trim());
                // The write must return 1, and afterwards the key's licence.xml must match the
                // server's, apart from trailing whitespace.
                Assert.Equal(1, LicAndCopyUpdate_COM.SetLic_NETCA(envelope, false));
                string serverLicence = File.ReadAllText(Path.Combine(server.OrgDir(NorvobexServer.NetcaOrg), "licence.xml")).TrimEnd();
                Assert.Equal(serverLicence, File.ReadAllText(Path.Combine(key, "licence.xml")).TrimEnd());
                // Asking again after the write must report that no update is needed.
                Assert.Equal("无需更新营业执照信息", LicAndCopyUpdate_COM.GetLicUpdate_NETCA());
            }
        }

        [Fact]
        public void LicenceUpdate_UnknownOrganisationIsReported()
        {
            keys.Insert("NETCA-10000001");
            using (NorvobexServer server = new NorvobexServer())
            {
                server.PointAt(typeof(LicAndCopyUpdate_COM), "norvobexService");
                // Deleting the organisation's whole folder on the server must produce the
                // unknown-organisation text.
                Directory.Delete(server.OrgDir(NorvobexServer.NetcaOrg), true);
                Assert.Equal("代码库中未获取到该机构信息", LicAndCopyUpdate_COM.GetLicUpdate_NETCA());
            }
        }

        [Fact]
        public void LicenceUpdate_OrganisationWithoutLicenceIsReported()
        {
            keys.Insert("SZCA-30000003");
            using (NorvobexServer server = new NorvobexServer())
            {
                server.PointAt(typeof(LicAndCopyUpdate_COM), "norvobexService");
                // Only the licence file is deleted, so the organisation is still known but has no
                // licence.
                File.Delete(Path.Combine(server.OrgDir(NorvobexServer.SzcaOrg), "licence.xml"));
                Assert.Equal("未获取到执照信息.", LicAndCopyUpdate_COM.GetLicUpdate_SZCA());
            }
        }

        [Fact]
        public void SzcaLicenceUpdate_KeyWithTheCurrentLicenceNeedsNoUpdate()
        {
            string key = keys.Insert("SZCA-30000003");
            using (NorvobexServer server = new NorvobexServer())
            {
                server.PointAt(typeof(LicAndCopyUpdate_COM), "norvobexService");
                // Copying the server's licence onto the key makes the two equal, so no update is
                // reported.
                File.Copy(Path.Combine(server.OrgDir(NorvobexServer.SzcaOrg), "licence.xml"), Path.Combine(key, "licence.xml"), true);
                Assert.Equal("无需更新营业执照信息", LicAndCopyUpdate_COM.GetLicUpdate_SZCA());
            }
        }

        [Fact]
        public void LicenceUpdate_ServerNotRunningGivesNullAndAMessage()
        {
            keys.Insert("SZCA-30000003");
            // No server is started. The static overload points the service at ClosedUrl, and the
            // call must return null and show the connection-failure text.
            NorvobexServer.PointAt(typeof(LicAndCopyUpdate_COM), "norvobexService", NorvobexServer.ClosedUrl());
            using (UiHelper ui = new UiHelper())
            {
                Assert.Null(LicAndCopyUpdate_COM.GetLicUpdate_SZCA());
                Assert.Contains("远程服务链接失败，请查看网络是否连接！", ui.Texts);
            }
        }
    }
}
