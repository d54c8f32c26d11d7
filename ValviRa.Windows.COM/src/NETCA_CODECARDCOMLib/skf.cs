/*
 * Declares the managed view of a COM key interface and the enumerations its methods take. IKey
 * passes strings as COM BSTRs and enum arguments as integers, for connecting with a login type and
 * PIN, setting connection options, reading and writing code card data by file version, and
 * disconnecting.
 */
namespace NETCA_CODECARDCOMLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Members are listed out of numeric order; only each member's explicit integer crosses the COM
    /// boundary, so changing a value changes what the component receives.
    /// </summary>
    public enum CODECARDFILEVERSION
    {
        NETCA_BUSINESSLICENSEFILEVERSION_V1 = 4,
        NETCA_CODECARDFILEVERSION_ATUOMATIC = 3,
        NETCA_CODECARDFILEVERSION_PKCS1SIGNATURE_V1 = 5,
        NETCA_CODECARDFILEVERSION_V1 = 0,
        NETCA_CODECARDFILEVERSION_V2 = 1,
        NETCA_CODECARDFILEVERSION_V3 = 2
    }

    public enum CODECARDTYPE
    {
        NETCA_CODECARDTYPE_NEW = 1,
        NETCA_CODECARDTYPE_OLD = 0,
        NETCA_CODECARDTYPE_UNKNOW = 2
    }

    /// <summary>
    /// ComImport with this Guid binds the interface to an existing COM type rather than a managed
    /// implementation; each DispId identifies its member to that component.
    /// </summary>
    [ComImport, Guid("7FB5F65A-2C79-4115-8046-97C351EE9120")]
    public interface IKey
    {
        [DispId(1)]
        bool NETCA_ConnectKey([In] LOGINTYPE loginType, [In, MarshalAs(UnmanagedType.BStr)] string pin);
        [DispId(5)]
        void NETCA_DisConnectKey();
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NETCA_ReadCodeCardString([In] CODECARDTYPE codeCardType);
        [DispId(10)]
        bool NETCA_WriteCodeCardP7b2([In, MarshalAs(UnmanagedType.BStr)] string codeCardP7b, [In] CODECARDFILEVERSION fileVersion);
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NETCA_ReadCodeCardString2([In] CODECARDFILEVERSION fileVersion);
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NETCA_ReadCodeCardP7b([In] CODECARDFILEVERSION fileVersion);
        [DispId(0x10)]
        void NETCA_SetOption(NETCA_OPTION option, [MarshalAs(UnmanagedType.BStr)] string value);
    }

    public enum LOGINTYPE
    {
        NETCA_LOGINTYPE_LOGININ = 0,
        NETCA_LOGINTYPE_NOLOGIN = 1
    }

    public enum NETCA_OPTION
    {
        NETCA_OPTION_CONNECT_FITER = 2,
        NETCA_OPTION_CONNECT_KEYSN = 1,
        NETCA_OPTION_CONNECT_KEYTYPE = 0
    }
}
