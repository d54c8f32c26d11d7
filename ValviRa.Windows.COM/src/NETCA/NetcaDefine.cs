/*
 * Gathers numeric constants for the NETCA native library and Windows certificate stores: device
 * types and flags, certificate encodings, attribute and property ids, key-usage bits and store
 * flags. EnvelopOpeator reads NETCA_PKI_DEVICE_TYPE_ANY from here when it lists devices.
 */
using System.Windows.Forms;
using ValviRa.Windows.COM.NETCA.RegCACerts;

namespace ValviRa.Windows.COM.NETCA
{
    class NetcaDefine
    {
        /// <summary>
        /// The device flags and encodings match the same-named constants in NetcaChangePin.
        /// </summary>
        public const int NETCA_PKI_DEVICE_TYPE_ANY = -1;
        public const int NETCA_PKI_DEVICE_FLAG_SILENT = 1;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_PROCESS = 0;
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_HANDLE = 2;
        public const int NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN = 4;
        public const int NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT = 0x100;

        public const int NETCA_PKI_CERT_ENCODE_DER = 1;
        public const int NETCA_PKI_CERT_ENCODE_BASE64 = 2;
        public const int NETCA_PKI_CERT_ENCODE_BASE64_NO_NL = 3;

        public const int X509_ASN_ENCODING = 0x00000001;
        public const int PKCS_7_ASN_ENCODING = 0x00010000;

        public const int NETCA_PKI_CERT_ATTRIBUTE_SUBJECT_DISPLAY_NAME = 16;
        public const int NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE = 6;
        public const int CERT_FRIENDLY_NAME_PROP_ID = 11;          // 证书友好名
        public const int CERT_KEY_PROV_INFO_PROP_ID = 2;           // 证书存储类型

        public const int NETCA_PKI_CERT_STORE_TYPE_CURRENT_USER = 0;

        /// <summary>
        /// These are powers of two from 1 to 0x100 in KeyUsage bit order. The trailing comments
        /// give each bit's mask within the encoded KeyUsage bytes, so KEY_USAGE_KEY_ENCIPHERMENT is
        /// 4 here and 0x20 there.
        /// </summary>
        public const int KEY_USAGE_DIGITAL_SIGNATURE = 1;    //0x80
        public const int KEY_USAGE_NON_REPUDIATION = 2;    //0x40
        public const int KEY_USAGE_KEY_ENCIPHERMENT = 4;    //0x20
        public const int KEY_USAGE_DATA_ENCIPHEREMENT = 8;    //0x10
        public const int KEY_USAGE_KEY_AGREEMENT = 0x10;   //0x08
        public const int KEY_USAGE_KEY_CERT_SIGN = 0x20;   //0x04
        public const int KEY_USAGE_KEY_CRL_SIGN = 0x40;   //0x02
        public const int KEY_USAGE_ENCIPHER_ONLY = 0x80;   //0x01
        public const int KEY_USAGE_DECIPHER_ONLY = 0x100;  //0x0080

        public const int CERT_STORE_OPEN_EXISTING_FLAG = 0x00004000;

        public const int NETCA_PKI_CERT_ATTRIBUTE_VALIDITY_END = 31;
        public const int CERT_STORE_ADD_REPLACE_EXISTING = 3;
        /// <summary>
        /// Static like the two fields below, so its value is read at run time rather than fixed
        /// when compiling.
        /// </summary>
        public static int CERT_STORE_PROV_SYSTEM = 10;

        /// <summary>
        /// These are static rather than const, so they can be reassigned at run time.
        /// </summary>
        public static int CERT_SYSTEM_STORE_CURRENT_USER = 0x00010000;
        public static int CERT_SYSTEM_STORE_LOCAL_MACHINE = 0x00020000;
    }
}
