/*
 * Opens a NETCA digital envelope and writes its clear text to the key's code card through the
 * NETCA_CODECARDCOMLib COM component. WriteBussinessCodeFromEnvelop and WriteOrgeCodeFromEnvelop
 * both run writeCodeCard, which calls EnvelopDecode (Base64 decode, optional PIN dialog, stepwise
 * decryption), then connects to the key, writes and disconnects. The static GWirteCachePin ties
 * these steps together: it is filled by the PIN dialog or SetCachePin, used as both the envelope
 * password and the key login, and stays set across calls until ClearCachePin. Decode failures
 * throw NetcaOperatorException (256 empty input, 257 Base64 failure, 258 no device, 259 PIN dialog
 * not confirmed, 260 decryption failure), while connect and write failures return 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ValviRa.Windows.COM.NETCA.RegCACerts;
using NetcaInterop = ValviRa.Windows.COM.NETCA.RegCACerts.Interop;
using NetcaInteropHelper = ValviRa.Windows.COM.NETCA.RegCACerts.InteropHelper;

namespace ValviRa.Windows.COM.NETCA.EnvelopeDecrypt
{
    public class EnvelopOpeator
    {
        private const int Base64EncodeFlagNoNL = 1;

        /// <summary>
        /// Once non-empty, VerifyPin and EnvelopDecode skip the PIN dialog; it is reset only by
        /// ClearCachePin or a cancelled dialog.
        /// </summary>
        public static string GWirteCachePin = "";
        private static Boolean bCreateCache = false;

        public static void ClearCachePin()
        {
            GWirteCachePin = "";
        }

        public static void SetCachePin(string PIN)
        {
            GWirteCachePin = PIN;
        }

        /// <summary>
        /// Returns the device at index 0 when there is at least one, otherwise zero; once an array
        /// is obtained, it is freed in finally.
        /// </summary>
        private static IntPtr GetDeviceHandle()//获取加密解密需要的
        {
            int i = 0;
            int iDevCount = 0;
            IntPtr hDeviceArray = NetcaInterop.NetcaPKICryptoGetAllDevices(NetcaDefine.NETCA_PKI_DEVICE_TYPE_ANY, 0);
            if (IntPtr.Zero == hDeviceArray)
            {
                return IntPtr.Zero;
            }

            try
            {
                iDevCount = NetcaInterop.NetcaPKICryptoGetDeviceCount(hDeviceArray);

                for (i = 0; i < iDevCount; i++)
                {
                    return NetcaInterop.NetcaPKICryptoGetDevice(hDeviceArray, i);
                }
            }
            finally
            {
                NetcaInterop.NetcaPKICryptoFreeDevices(hDeviceArray);
            }
            return IntPtr.Zero;
        }
        //pin码验证
        private static int VerifyPin(IntPtr handle)
        {
            // A cached PIN counts as success without showing the dialog. Returns 1 when a PIN is
            // available and 0 when the dialog is cancelled, which leaves the cache empty.
            if ((null != GWirteCachePin) && ("" != GWirteCachePin))
                return 1;

            ClearCachePin();
            VerifyPin verifyPinDlg = new VerifyPin();
            verifyPinDlg.SetDeviceHandle(handle);
            if (DialogResult.OK == verifyPinDlg.ShowDialog())
            {
                SetCachePin(verifyPinDlg.GetUserPin());
                verifyPinDlg.Dispose();
                return 1;
            }

            verifyPinDlg.Dispose();
            ClearCachePin();
            return 0;
        }

        //分步解密数字信封
        private static int decryptbystep(byte[] cipher, int cipherlen, out string clearstr, out int clearlen)
        {
            // Returns 1 with the clear text, or 0 when the handle cannot be made, any native step
            // fails or the clear data is empty; the enveloped-data handle is freed in finally on
            // every path after it is created.
            clearstr = "";
            clearlen = 0;
            IntPtr hEnvelopedData = NetcaInterop.NetcaPKIMsgNewEnvelopedData(0);
            if (IntPtr.Zero == hEnvelopedData)
                return 0;
            try
            {
                int iret = 0;
                // 设置密码
                if ("" != GWirteCachePin)
                {
                    ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                    // ASCII gives one byte per character, so the buffer is exactly the PIN's
                    // length.
                    byte[] pwdBytes = new byte[GWirteCachePin.Length];
                    asciiEncoding.GetBytes(GWirteCachePin, 0, GWirteCachePin.Length, pwdBytes, 0);
                    iret = NetcaInterop.NetcaPKIMsgEnvelopedDataSetPwd(hEnvelopedData, pwdBytes);
                }

                iret = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptInit(hEnvelopedData);
                if (1 != iret)
                    return 0;

                IntPtr pClearData;
                int iClearLen;

                iret = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptUpdate(hEnvelopedData, cipher, cipherlen,
                                            out pClearData, out iClearLen);
                if (1 != iret)
                    return 0;

                byte[] clear = NetcaInteropHelper.GetByteArray(pClearData, iClearLen);
                NetcaInterop.NetcaPKICryptoFreeMemory(pClearData);

                // Final returns the bytes that Update held back, such as the last block, so the
                // clear data is both parts joined.
                iret = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptFinal(hEnvelopedData, out pClearData, out iClearLen);
                if (1 != iret)
                    return 0;

                byte[] clearFinal = NetcaInteropHelper.GetByteArray(pClearData, iClearLen);
                NetcaInterop.NetcaPKICryptoFreeMemory(pClearData);
                // For example, if Update yields 48 bytes and Final 16, clear grows to 64 and the
                // final part lands at offset 48.
                Array.Resize(ref clear, clear.Length + clearFinal.Length);
                clearFinal.CopyTo(clear, clear.Length - clearFinal.Length);
                if (clear.Length == 0)
                    return 0;

                ASCIIEncoding asciiEncoding2 = new ASCIIEncoding();
                // ASCII decoding turns every byte above 0x7F into '?', and clearlen then equals
                // the byte count.
                clearstr = asciiEncoding2.GetString(clear);
                clearlen = clearstr.Length;
            }
            finally
            {
                NetcaInterop.NetcaPKIMsgFreeEnvelopedData(hEnvelopedData);
            }

            return 1;
        }
        //解base64码
        private static int getBase64Decode(string encodestr, out byte[] decodedData)
        {
            // Returns 1 with the bytes from Update and Final joined, or 0 when the input or the
            // joined output is empty or a native step fails; a failed Base64 handle creation
            // throws NetcaOperatorException instead.
            decodedData = new byte[1];
            IntPtr hBase64 = NetcaInterop.NetcaPKICryptoNewBase64(0, Base64EncodeFlagNoNL);
            if (IntPtr.Zero == hBase64)
            {
                throw new NetcaOperatorException(0, "创建base64解密句柄失败！");
            }

            try
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                byte[] pBase64data = new byte[encodestr.Length];
                asciiEncoding.GetBytes(encodestr, 0, encodestr.Length, pBase64data, 0);
                if (pBase64data.Length == 0)
                    return 0;

                int iret = 0;
                IntPtr pOut;
                int nOutLen;

                iret = NetcaInterop.NetcaPKICryptoBase64Update(hBase64, pBase64data, pBase64data.Length, out pOut, out nOutLen);
                if (1 != iret)
                    return 0;

                byte[] DecodeBase64Part0 = NetcaInteropHelper.GetByteArray(pOut, nOutLen);
                NetcaInterop.NetcaPKICryptoFreeMemory(pOut);

                iret = NetcaInterop.NetcaPKICryptoBase64Final(hBase64, out pOut, out nOutLen);
                if (1 != iret)
                    return 0;

                byte[] DecodeBase64Part1 = NetcaInteropHelper.GetByteArray(pOut, nOutLen);
                NetcaInterop.NetcaPKICryptoFreeMemory(pOut);

                decodedData = new byte[DecodeBase64Part0.Length + DecodeBase64Part1.Length];
                DecodeBase64Part0.CopyTo(decodedData, 0);
                DecodeBase64Part1.CopyTo(decodedData, DecodeBase64Part0.Length);

                if (decodedData.Length == 0)
                    return 0;
            }
            finally
            {
                NetcaInterop.NetcaPKICryptoFreeBase64(hBase64);
            }
            return 1;
        }

        private static int writeCodeCard(string Envelop, NETCA_CODECARDCOMLib.CODECARDFILEVERSION version, Boolean needVerifyPin, string deviceSN = "")
        {
            // Decryption runs before the key is connected, so a bad envelope or a failed PIN step
            // throws and nothing is written.
            string clearstr;
            int clearlen;
            try
            {
                EnvelopDecode(Envelop, out clearstr, out clearlen, needVerifyPin, deviceSN);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            NETCA_CODECARDCOMLib.IKey cardkey = new NETCA_CODECARDCOMLib.Key();
            bool connected, written;

            try
            {
                //执行连接控件操作
                if ((null != deviceSN) && ("" != deviceSN))
                {
                    cardkey.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_FITER, "0");
                    cardkey.NETCA_SetOption(NETCA_CODECARDCOMLib.NETCA_OPTION.NETCA_OPTION_CONNECT_KEYSN, deviceSN);
                }
                // The cached PIN, if any, is used to log in; without one the key is connected with
                // NETCA_LOGINTYPE_NOLOGIN.
                if ("" != GWirteCachePin)
                {
                    connected = cardkey.NETCA_ConnectKey(NETCA_CODECARDCOMLib.LOGINTYPE.NETCA_LOGINTYPE_LOGININ, GWirteCachePin);
                }
                else
                {
                    connected = cardkey.NETCA_ConnectKey(NETCA_CODECARDCOMLib.LOGINTYPE.NETCA_LOGINTYPE_NOLOGIN, "");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // A key that cannot be connected (or refuses the PIN) gets nothing written: 0 is returned.
            if (!connected)
            {
                return 0;
            }

            // The disconnect in finally runs whether the write succeeds, returns false or throws.
            try
            {
                //执行写入企业代码证操作
                written = cardkey.NETCA_WriteCodeCardP7b2(clearstr, version);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //关闭Key连接
                cardkey.NETCA_DisConnectKey();
            }

            // 1 only when the key accepted the write.
            return written ? 1 : 0;
        }

        //将传进来的数字信封写入营业执照--离盘后的操作
        public static int WriteBussinessCodeFromEnvelop(String Envelop, Boolean needVerifyPin, string deviceSN = "")
        {
            // Differs from WriteOrgeCodeFromEnvelop only in the file version passed:
            // NETCA_BUSINESSLICENSEFILEVERSION_V1 against NETCA_CODECARDFILEVERSION_V3.
            return writeCodeCard(Envelop, NETCA_CODECARDCOMLib.CODECARDFILEVERSION.NETCA_BUSINESSLICENSEFILEVERSION_V1, needVerifyPin, deviceSN);
        }

        //将传进来的数字信封写入机构代码证--离盘后的操作
        public static int WriteOrgeCodeFromEnvelop(String Envelop, Boolean needVerifyPin, string deviceSN = "")
        {
            return writeCodeCard(Envelop, NETCA_CODECARDCOMLib.CODECARDFILEVERSION.NETCA_CODECARDFILEVERSION_V3, needVerifyPin, deviceSN);
        }

        //解base64后解密
        public static int EnvelopDecode(String Encodestr, out string clearstr, out int clearlen, Boolean needVerifyPin, string deviceSN = "")
        {
            if (Encodestr.Length == 0)
            {
                throw new NetcaOperatorException(256, "base64数据长度为0！");
            }

            clearstr = "";
            clearlen = 0;
            byte[] decodedData;
            //去base64码
            if (0 == getBase64Decode(Encodestr, out decodedData))
            {
                throw new NetcaOperatorException(257, "base64解码失败！");
            }


            //pin码验证和解密
            if ((true == needVerifyPin) && (null == GWirteCachePin || "" == GWirteCachePin))
            {
                // The device is looked up and the dialog shown only when verification is wanted
                // and no PIN is cached. The handle is needed only for the dialog and is freed
                // right after it, on success and on failure.
                IntPtr hDevice = IntPtr.Zero;
           
                if ((null != deviceSN) && ("" != deviceSN))
                {
                    hDevice = GetNetcaCerts.NetcaCrypto_GetDeviceBySN(deviceSN);
                }
                else
                {
                    hDevice = GetNetcaCerts.NetcaCrypto_GetDevice(GetNetcaCerts.UIFLAG_SHOWUI, IntPtr.Zero);
                }
                
                if (IntPtr.Zero == hDevice)
                {
                    throw new NetcaOperatorException(258, "获取设备句柄失败！");
                }

                if (0 == VerifyPin(hDevice))
                {
                    NetcaInterop.NetcaPKICryptoFreeDevice(hDevice);
                    throw new NetcaOperatorException(259, "验证PIN码失败！");
                }

                NetcaInterop.NetcaPKICryptoFreeDevice(hDevice);
            }

            // Decryption also runs when needVerifyPin is false; then only an already cached PIN,
            // if any, is set as the envelope password.
            if (0 == decryptbystep(decodedData, decodedData.Length, out clearstr, out clearlen))
            {
                throw new NetcaOperatorException(260, "解密数字信封失败！");
            }

            // Only 1 is ever returned; every failure leaves as an exception.
            return 1;

        }
    }
}
