/*
 * Declares managed mirrors of native structures for platform invoke: a certificate context, key
 * provider info, and parameter blocks for key derivation, key agreement, cipher modes, key
 * generation and signature or encryption padding. The types hold only fields, so field order and
 * width alone define the native layout. C# structs default to sequential layout, and IntPtr fields
 * change size between 32-bit and 64-bit processes.
 */
using System;
using System.Runtime.InteropServices;

namespace ValviRa.Windows.COM.NETCA.RegCACerts
{
    #region

    /// <summary>
    /// Natural alignment, as in the native CERT_CONTEXT: on 64-bit each pointer field starts on an
    /// 8-byte boundary, so padding follows the 4-byte uint fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PCCERT_CONTEXT
    {
        public uint dwCertEncodingType;
        public IntPtr pbCertEncoded;
        public uint cbCertEncoded;
        public IntPtr pCertInfo;
        public IntPtr hCertStore;

    };

    /// <summary>
    /// Both LPWStr fields marshal as pointers to null-terminated UTF-16 strings, so each takes one
    /// pointer slot in the native layout.
    /// </summary>
    public struct CRYPT_KEY_PROV_INFO_Ex
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public String pwszContainerName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public String pwszProvName;
        public uint dwProvType;
        public uint dwFlags;
        public uint cProvParam;
        public IntPtr rgProvParam;
        public uint dwKeySpec;


    };

    #endregion

    #region 参数定义

    internal struct PKCS12KDFParam
    {
        public int hashalgo;
        public int flag;
        public int id;
        public IntPtr salt;
        public int saltlen;
        public int iter;
    }

    internal struct PKCS5PBKDFParam
    {

        public int hashalgo;

        public IntPtr salt;
        public int saltlen;

        public int iter;
    }

    internal struct ECCKDFParam {
        public int hashalgo;
        public IntPtr sharedinfo;
        public int sharedinfolen;
    }

    internal struct DHKDFParam {
        public int hashalgo;
        public IntPtr kekoid;
        public IntPtr partyainfo;
        public int partyainfolen;
    }

    internal struct SM2KeyagreementParam {
        public int hashalgo;
        public IntPtr id;
        public int idbits;
        public IntPtr respid;
        public int respidbits;
        public int issender;
        public int reservepoint;
        public IntPtr point;
        public int pointlen;
    };

    internal struct RC2CbcParam
    {
        public int effectiveKeyBits;

        /// <summary>
        /// ByValArray places the array inline as exactly 8 bytes rather than storing a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Byte[] iv;
    };

    internal struct CtrParam
    {
        public int bitCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public Byte[] iv;
    };

    internal struct CcmParam 
    {
	    public int tLen;
        /// <summary>
        /// The nonce buffer always occupies 256 bytes; nonceLen is a separate field, so the buffer
        /// size says nothing about how many bytes are meaningful.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public Byte[] nonce;
	    public int nonceLen;
	    public IntPtr adata;
	    public int adataLen;
	    /// <summary>
	    /// On 64-bit the offsets are tLen 0, nonce 4, nonceLen 260, adata 264 and adataLen 272.
	    /// Four padding bytes follow so that the 8-byte p starts at 280, with reserve at 288.
	    /// </summary>
	    public long p;
	    public IntPtr reserve;
    };

    internal struct GcmParam 
    {
	    public int tLen;
	    public IntPtr iv;
	    public int ivLen;
	    public IntPtr aad;
	    /// <summary>
	    /// aadLen is 8 bytes while ivLen is 4. On 64-bit, iv sits at 8, ivLen at 16, aad at 24 and
	    /// aadLen at 32, giving a 40-byte struct.
	    /// </summary>
	    public long aadLen;
    };

    internal struct ZUCParam
    {
        public int count;
        public int bearer;
        public int direction;
        public int unusedBits;
    };

    internal struct ImportKeyParam 
    {
        public int pubkeyencalgo;
        public IntPtr pubkeyencparam;
        public IntPtr param;
    };

    internal struct GenRSAParam {
        public IntPtr e;
        public int eLen;
        public int m_temp;
        public IntPtr reserve;
    };

    internal struct GenECCParam {
        public int curve;
        public int temp;
        public IntPtr reserve;
    };

    internal struct SM2SignParam {
        public IntPtr id;
        public int idbits;
    };

    internal struct PSSParam
    {
        public int mgfalgo;
        public int saltlen;
        public int hashalgo;
    };

    internal struct OAEPParam
    {
        public int hashalgo;
        public int mgfalgo;
        public IntPtr label;
        public int labellen;
    };

    #endregion 
}
