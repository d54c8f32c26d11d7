/*
 * Holds integer constants for the NETCA PKI interop calls, and EnvelopOpeator passes the
 * any-device type and the install-cert flag when it lists devices.
 */
namespace NORVOBEXCom.NETCA.EnvelopeDecrypt
{
    /// <summary>
    /// NETCA OCE2.1中的一些常量定义.
    /// </summary>
    class NetcaDefine
    {

        //设备类型，用于 NetcaPKICryptoGetDevice 函数。
        //
        //设备类型说明。
        public const int NETCA_PKI_DEVICE_TYPE_ANY = -1;  //任何设备都为可用。
        //设备Flag设置
        //-------------------
        public const int NETCA_PKI_DEVICE_FLAG_SILENT = 0x00000001;	 //不显示用户界面。
        /// <summary>
        /// This value is zero, so process-level PIN caching applies when neither cache bit is set.
        /// </summary>
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_PROCESS = 0x00000000;	//在进程内缓存PIN码。
        public const int NETCA_PKI_DEVICE_FLAG_CACHE_PIN_IN_HANDLE = 0x00000002;  //在设备句柄中缓存PIN码。
        public const int NETCA_PKI_DEVICE_FLAG_NOT_CACHE_PIN = 0x00000004;        //不缓存PIN码。

        /// <summary>
        /// Bit 0x100 is separate from the silent and cache bits, so it can be ORed with them.
        /// </summary>
        public const int NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT = 0x00000100;	//可下载证书。

        /// <summary>
        /// The three encode values are distinct codes, not bits: 3 equals 1|2 yet names its own
        /// format.
        /// </summary>
        public const int NETCA_PKI_CERT_ENCODE_DER = 0x00000001;

        public const int NETCA_PKI_CERT_ENCODE_BASE64 = 0x00000002;

        public const int NETCA_PKI_CERT_ENCODE_BASE64_NO_NL = 0x00000003;

        public const int X509_ASN_ENCODING = 0x00000001;

        /// <summary>
        /// Matches the Windows CryptoAPI value, and ORed with X509_ASN_ENCODING it gives
        /// 0x00010001.
        /// </summary>
        public const int PKCS_7_ASN_ENCODING = 0x00010000;


        public const int NETCA_PKI_CERT_ATTRIBUTE_SUBJECT_DISPLAY_NAME = 16;

        public const int NETCA_PKI_CERT_ATTRIBUTE_KEYUSAGE = 6;

        public const int CERT_FRIENDLY_NAME_PROP_ID = 11;

        public const int CERT_KEY_PROV_INFO_PROP_ID = 2;

        public const int NETCA_PKI_CERT_STORE_TYPE_CURRENT_USER = 0x00000000;
        /// <summary>
        /// Declared static int rather than const, so it cannot appear in constant expressions such
        /// as case labels.
        /// </summary>
        public static int CERT_STORE_PROV_SYSTEM = 10;

        public static int CERT_SYSTEM_STORE_CURRENT_USER = 0x10000;

        /// <summary>
        /// Each key usage is a separate bit, so usages combine by OR: digital signature with key
        /// encipherment is 0x05.
        /// </summary>
        public const int KEY_USAGE_DIGITAL_SIGNATURE = 0x01;
        public const int KEY_USAGE_NON_REPUDIATION = 0x02;
        public const int KEY_USAGE_KEY_ENCIPHERMENT = 0x04;
        public const int KEY_USAGE_DATA_ENCIPHEREMENT = 0x08;
        public const int KEY_USAGE_KEY_AGREEMENT = 0x10;
        public const int KEY_USAGE_KEY_CERT_SIGN = 0x20;
        public const int KEY_USAGE_KEY_CRL_SIGN = 0x40;
        public const int KEY_USAGE_ENCIPHER_ONLY = 0x80;
        public const int KEY_USAGE_DECIPHER_ONLY = 0x100;



        public const int CERT_STORE_OPEN_EXISTING_FLAG = 0x00004000;

        public static int CERT_SYSTEM_STORE_LOCAL_MACHINE = 0x20000;

        public const int NETCA_PKI_CERT_ATTRIBUTE_VALIDITY_END = 31;

        // 证书添加/替换选项
        // 根据证书指纹替换证书
        public const int CERT_STORE_ADD_REPLACE_EXISTING = 3;

    }

}
