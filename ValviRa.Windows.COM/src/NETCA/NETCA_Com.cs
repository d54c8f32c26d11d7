using ValviRa.Windows.COM.NETCA.RegCACerts;

namespace ValviRa.Windows.COM.NETCA
{
    /// <summary>
    /// NETCA 证书注册到 Windows 个人证书存储区
    /// </summary>
    public static class NETCA_Com
    {
        /// <summary>把所有 NETCA Key 的证书注册到存储区</summary>
        public static void RegNetcaCerts()
        {
            RegNetcaCertsToMSStoreOperator.RegNetcaCertsToMSStore();
        }

        /// <summary>从存储区删除已注册的 NETCA 证书</summary>
        public static void UnRegNetcaCerts()
        {
            RegNetcaCertsToMSStoreOperator.UnRegNetcaCertsToMSStore();
        }
    }
}
