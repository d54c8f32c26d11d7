using System;
using System.Runtime.InteropServices;

namespace ValviRa.Windows.COM.NETCA.EnvelopeDecrypt
{
    /// <summary>
    /// Default sequential layout makes field order the order native code reads, so never reorder or
    /// insert fields.
    /// </summary>
    internal struct PKCS12KDFParam
    {
        public int hashalgo;//混合hash算法类型,通过PKCS7SOD_DetectHashAlg获得
        public int flag;//1表示签名证书，2表示加密证书
        public int id;//1表示保护存储父密钥，2表示CA挑战密钥，3表示CA签名密钥
        /// <summary>
        /// The collector does not track this pointer; keep the buffer allocated or pinned, holding
        /// saltlen bytes, until the native call returns.
        /// </summary>
        public IntPtr salt;//salt值
        public int saltlen;//salt长度
        public int iter;//迭代次数
    }
    internal struct PKCS5PBKDFParam
    {
        public int hashalgo;
        public IntPtr salt;//salt
        public int saltlen;//salt长度
        public int iter;//迭代次数
    }

    internal struct RC2CbcParam
    {
        public int effectiveKeyBits;//1~1024(RC2_MIN_BITS~RC2_MAX_BITS)
        /// <summary>
        /// Marshaled inline as exactly 8 bytes; any other array length makes marshaling throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public byte[] iv;	
    }

    internal struct SM2KeyagreementParam
    {
        public int hashalgo;

        public IntPtr id;
        public int idbits;
        public IntPtr respid;
        public int respidbits;

        public int issender;//默认为真，各方定义IS_INITIATOR，各方使用签名密钥对;假的各方使用密钥交换加密密码
        public int reservepoint;

        public IntPtr point;
        public int pointlen;
    }

    internal struct SM2SignParam
    {
        public IntPtr id;
        public int idbits;
    }
	
    internal struct ZUCParam
    {
        public int count;
        public int bearer;
        public int direction;
        public int unusedBits;
    }

    internal struct PSSParam
    {
        public int mgfalgo;//消息生成函数(MGF)中hash算法标识符
        public int saltlen;//salt长度
        public int hashalgo;//hash算法标识符
    }

    //证书上下文
    [StructLayout(LayoutKind.Sequential)]
    internal struct PCCERT_CONTEXT
    {
        public uint dwCertEncodingType; // Specifies the type of
                        // encoding used. Currently,
                        // both X509_ASN_ENCODING and
                        // PKCS_7_ASN_ENCODING are defined.
        public IntPtr pbCertEncoded; // The encoded certificate.
        public uint cbCertEncoded; // Length of the encoded certificate.
        public IntPtr pCertInfo; // Extracted information.
        public IntPtr hCertStore; // Store with this cert in it.
    }
}
