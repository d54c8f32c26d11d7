/*
 * Checks the shared helpers without any USB key: licence and org-code XML parsing, date words,
 * encryption-certificate detection and the remembered vendor. Parse errors surface as messages
 * captured by UiHelper.
 */
using System;
using System.IO;
using System.Text;
using ValviRa.Windows.CommonClass;
using ValviRa.Windows.CommonClass.JudgeEncryptCert;
using ValviRa.Windows.DataClass.DataAttributeClass;
using Xunit;

namespace Security.Tests
{
    public class CommonClassTests
    {
        /// <summary>
        /// EntRegNO and Addr use full-width digits and letters, which the parser must turn into
        /// half-width.
        /// </summary>
        internal const string Licence =
            "<BusinessLicence><BaseInfo><EntRegNO>９１４４０３００ＭＡ５Ｄ００００１Ａ</EntRegNO>" +
            "<EntName>深圳市示例科技有限公司</EntName><Addr>深圳市福田区１号</Addr><EntTypeCode>1100</EntTypeCode>" +
            "</BaseInfo><Signature><SignatureValue>c2ln</SignatureValue></Signature></BusinessLicence>";

        internal static string OrgCode(string jgdm, string jgmc)
        {
            StringBuilder sb = new StringBuilder("<OrgCode>");
            // Builds 46 children, F0 to F45: F0 carries jgdm, F1 carries jgmc, the rest their own
            // names, so the last one holds "F45".
            for (int i = 0; i < 46; i++)
            {
                string value = i == 0 ? jgdm : i == 1 ? jgmc : "F" + i;
                sb.Append("<F" + i + ">" + value + "</F" + i + ">");
            }
            return sb.Append("</OrgCode>").ToString();
        }

        [Fact]
        public void ReadXML_ReadsLicenceAndTurnsFullWidthToHalfWidth()
        {
            licenseData data = new ReadXML().GetLicenseXML(Licence);
            Assert.Equal("91440300MA5D00001A", data.EntRegNO);
            Assert.Equal("深圳市福田区1号", data.Addr);
            Assert.Equal("深圳市示例科技有限公司", data.EntName);
            Assert.Equal("c2ln", data.SignatureValue);
        }

        [Fact]
        public void ReadXML_ReadsOrgCodeRecordByPosition()
        {
            NORVOBEXCopyData data = new ReadXML().GetNORVOBEXCopyXML(OrgCode("MA5D00001", "示例"));
            Assert.Equal("MA5D00001", data.JGDM);
            Assert.Equal("示例", data.JGMC);
            // Fields are taken by position, so ZSLSH comes from the 46th child, F45.
            Assert.Equal("F45", data.ZSLSH);
        }

        [Fact]
        public void ReadXML_BadDocumentsGiveNullAndAMessage()
        {
            using (UiHelper ui = new UiHelper())
            {
                Assert.Null(new ReadXML().GetLicenseXML("<Other/>"));
                Assert.Null(new ReadXML().GetNORVOBEXCopyXML("<OrgCode><A>1</A></OrgCode>"));
                Assert.Contains("读取营业执照字符串出错！", ui.Texts);
                // Each bad document gives null and exactly one message, so two calls give two
                // texts.
                Assert.Equal(2, ui.Texts.Count);
            }
        }

        [Fact]
        public void DateConvert_WritesChineseNumerals()
        {
            // Leading zeros are dropped (05 becomes 五), and both '-' and '/' separators are
            // accepted.
            Assert.Equal("二〇一二年十月五日", new DateConvert().Baodate2Chinese("2012-10-05"));
            Assert.Equal("二〇二〇年十二月二十一日", new DateConvert().Baodate2Chinese("2020/12/21"));
        }

        [Fact]
        public void JudgeCert_TellsEncryptionFromSigningCertificate()
        {
            // Reads the shipped sample folder directly, since nothing is written; text that is not
            // a certificate counts as not an encryption certificate.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "usbkey", "NETCA-10000001");
            Assert.True(JudgeCert.isEncryptCert(File.ReadAllText(Path.Combine(dir, "enc.cer"))));
            Assert.False(JudgeCert.isEncryptCert(File.ReadAllText(Path.Combine(dir, "sign.cer"))));
            Assert.False(JudgeCert.isEncryptCert("not a certificate"));
        }

        [Fact]
        public void NORVOBEXType_IsRememberedAfterItIsSet()
        {
            // The last value set is the one returned.
            ComClass.setNORVOBEXType("GDCA");
            Assert.Equal("GDCA", ComClass.getNORVOBEXType());
            ComClass.setNORVOBEXType("NETCA");
            Assert.Equal("NETCA", ComClass.getNORVOBEXType());
        }
    }
}
