/*
 * Declares the GDCA native entry points, used by GDCA_Com and by the device detection in
 * NORVOBEXClient_COM. Each returns an int code, and callers treat 0 as success. Byte arrays are
 * passed with explicit lengths, and values the library reports back come through ref parameters.
 * GDCA_Com calls GdcaGetCode and GdcaReadCert first with null arrays and reads the needed lengths
 * from those ref parameters.
 */
using System.Runtime.InteropServices;


namespace NORVOBEXCom.GDCA
{
    /// <summary>
    /// P/Invoke bindings for the GDCA native library, which must be found on the DLL search path.
    /// Otherwise every call throws DllNotFoundException, which GetNORVOBEXType turns into null.
    /// DllImport's default Winapi convention is stdcall on Windows.
    /// </summary>
    class MyRegGdcaCertificates
    {
        /// <summary>
        /// Every import uses this one name, so all entry points are resolved from the same DLL.
        /// </summary>
        private const string MYDLLNAME = "gdca_RegGdcaCertificates.dll";

        // _stdcall  
        [DllImport(MYDLLNAME, EntryPoint = "RegGdcaCertificates")]
        public static extern int RegGdcaCertificates();

        [DllImport(MYDLLNAME, EntryPoint = "UnRegGdcaCertificates")]
        public static extern int UnRegGdcaCertificates();

        // _stdcall  
        [DllImport(MYDLLNAME, EntryPoint = "GdcaCheck")]
        public static extern int GdcaCheck(ref int status);

        [DllImport(MYDLLNAME, EntryPoint = "GdcaReadCert")]
        public static extern int GdcaReadCert(  uint certType, uint encodeType, byte[] certData, ref uint certDataLen);

        [DllImport(MYDLLNAME, EntryPoint = "GdcaGetCode")]
        public static extern int GdcaGetCode( uint certType,byte[] Data,ref uint DataLen,byte[] Signature,ref uint SignatureLen);

        [DllImport(MYDLLNAME, EntryPoint = "GdcaChangePIN")]
        public static extern int GdcaChangePIN(  uint loginType,byte[] oldPIN, uint oldPINLen,byte[] newPIN,uint newPINLen,ref uint retrynum);

        [DllImport(MYDLLNAME, EntryPoint = "GdcaLogin")]
        public static extern int GdcaLogin(    uint loginType,  byte[] PIN,   uint PINLen,  ref uint retrynum );

        [DllImport(MYDLLNAME, EntryPoint = "GdcaLogout")]
        public static extern int GdcaLogout();

        [DllImport(MYDLLNAME, EntryPoint = "GdcaLoginStatus")]
        public static extern int GdcaLoginStatus(uint loginType, ref int status );

        [DllImport(MYDLLNAME, EntryPoint = "GdcaOpenEnvelopeCode")]
        public static extern int GdcaOpenEnvelopeCode(uint codeType, byte[] EnvelopeData, uint EnvelopeDataLen, byte[] outData,ref uint outDataLen   );

        [DllImport(MYDLLNAME, EntryPoint = "GdcaUpdateCode")]
        public static extern int GdcaUpdateCode(  uint codeType, byte[] certData, uint certDataLen, byte[] Data, uint DataLen  );
 

        

    }
}
