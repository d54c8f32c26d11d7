/*
 * Declares sequential-layout copies of two Win32 CryptoAPI structures, so field order and types
 * must stay as written for interop.
 */
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace ValviRa.Windows.COM.NETCA.RegCACerts
{
    public struct CRYPT_DATA_BLOB
    {
        /// <summary>
        /// Byte count of the buffer that pbData points to.
        /// </summary>
        public int cbData;
        public System.IntPtr pbData;
    }
    public struct CRYPT_KEY_PROV_INFO
    {
        public System.IntPtr pwszContainerName;
        public System.IntPtr pwszProvName;
        public uint ProvType;
        public uint Flags;
        public uint ProvParam;
        public System.IntPtr rgProvParam;
        public uint KeySpec;
    }
}
