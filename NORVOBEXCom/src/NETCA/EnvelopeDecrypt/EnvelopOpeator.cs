/*
 * Decodes a base64 digital envelope, decrypts it through the NETCA PKI interop and can write the
 * plaintext to a code card on the key. EnvelopDecode runs the steps in order: base64 decoding,
 * lookup of the first device, an optional PIN dialog, then stepwise decryption, with each failure
 * raised as NetcaOperatorException with its own code. writeCodeCard calls EnvelopDecode and passes
 * the ASCII plaintext to the code card COM library, and the two public Write methods choose the
 * file version. The only shared state is a static flag set once device monitoring starts.
 */
using System;
using System.Windows.Forms;
using System.Text;
using NETCA_CODECARDCOMLib;
using ValviRa.Windows.COM.NETCA.EnvelopeDecrypt;
using NetcaInterop = ValviRa.Windows.COM.NETCA.RegCACerts.Interop;
using NetcaInteropHelper = ValviRa.Windows.COM.NETCA.RegCACerts.InteropHelper;

namespace NORVOBEXCom.NETCA.EnvelopeDecrypt
{
	class EnvelopOpeator
	{
		const int Base64EncodeFlagNoNL = 1;
		/// <summary>
		/// Set only when NetcaPKICryptoMonitorDevice returns 1, so a failed or throwing attempt is
		/// tried again on the next GetDeviceHandle call.
		/// </summary>
		static bool bCreateCache = false;


		/// <summary>
		/// Returns the first device that matches any type with the install-cert flag, or
		/// IntPtr.Zero when the array cannot be built or is empty. The caller owns the returned
		/// handle and frees it with NetcaPKICryptoFreeDevice.
		/// </summary>
		private static IntPtr GetDeviceHandle()
		{
			int i = 0;
			int iDevCount = 0;
			if(bCreateCache == false)
			{
				try
				{
					i = NetcaInterop.NetcaPKICryptoMonitorDevice(System.IntPtr.Zero,System.IntPtr.Zero);
					if(i == 1)
					{
						bCreateCache = true;
					}
				}
				catch(System.Exception ex)
				{
					// The exception is swallowed, so device enumeration still runs.
					ex.ToString();
				}			
			}
			IntPtr hDeviceArray = NetcaInterop.NetcaPKICryptoGetAllDevices(NetcaDefine.NETCA_PKI_DEVICE_TYPE_ANY,NetcaDefine.NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT);
			if (hDeviceArray == IntPtr.Zero)
			{
				return IntPtr.Zero;
			}
			try
			{
				iDevCount = NetcaInterop.NetcaPKICryptoGetDeviceCount(hDeviceArray);
				for (i = 0; i < iDevCount; i++)
				{
					// Returns on the first pass, and the finally block still frees the array.
					return NetcaInterop.NetcaPKICryptoGetDevice(hDeviceArray, i);
				}
			}
			finally
			{
				NetcaInterop.NetcaPKICryptoFreeDevices(hDeviceArray);
			}
			return IntPtr.Zero;
		}
	    	
		/// <summary>
		/// Returns 1 only when the modal dialog ends with OK, and disposes the dialog on both
		/// paths.
		/// </summary>
		private static int VerifyPin(IntPtr handle)
		{
			VerifyPin verifyPinDlg = new VerifyPin();
			verifyPinDlg.SetDeviceHandle(handle);
			if (DialogResult.OK == verifyPinDlg.ShowDialog())
			{
				verifyPinDlg.Dispose();
				return 1;
			}
			verifyPinDlg.Dispose();
			return 0;
		}

		/// <summary>
		/// Uses Init, Update and Final on a new enveloped-data handle that the finally block frees
		/// on every exit. Returns 0 when any step does not return 1 or when the plaintext is empty.
		/// </summary>
		private static int decryptbystep(byte[] cipher,int cipherlen,out string clearstr,out int clearlen)
		{
			clearstr = "";
			clearlen = 0;
			int	iret;
			IntPtr hEnvelopedData = NetcaInterop.NetcaPKIMsgNewEnvelopedData(0);
			if (hEnvelopedData == IntPtr.Zero)
			{
				return 0;
			}

			try
			{
        				iret = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptInit(hEnvelopedData);
				if(iret != 1)
					return 0;   
							
				IntPtr pClearData;
				int iClearLen;
				// The whole cipher is passed in a single Update call, and Final returns the bytes that
				// Update held back, such as the last block.
				iret = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptUpdate(hEnvelopedData,cipher,cipherlen,out pClearData,out iClearLen); 
				if(iret != 1)
					return 0;
				byte[] clear =  NetcaInteropHelper.GetByteArray(pClearData,iClearLen);
				NetcaInterop.NetcaPKICryptoFreeMemory(pClearData);
				iret = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptFinal(hEnvelopedData,out pClearData,out iClearLen);
				if(iret != 1)
					return 0;
				byte[] clearFinal =  NetcaInteropHelper.GetByteArray(pClearData,iClearLen);
				NetcaInterop.NetcaPKICryptoFreeMemory(pClearData);
				// If Update yields 30 bytes and Final yields 2, the buffer grows to 32 and the
				// Final bytes are copied at offset 30.
				Array.Resize(ref clear, clear.Length + clearFinal.Length);
				clearFinal.CopyTo(clear, clear.Length - clearFinal.Length);
				if(clear.Length ==0)
					return 0;
				ASCIIEncoding asciiEncoding = new ASCIIEncoding();
				// ASCIIEncoding turns each byte above 0x7F into '?', so clearlen equals the byte
				// count.
				clearstr = asciiEncoding.GetString(clear);
				clearlen = clearstr.Length;

				return 1;

			}
			finally
			{
        				NetcaInterop.NetcaPKIMsgFreeEnvelopedData(hEnvelopedData);
			}
		}
		/// <summary>
		/// Throws if the base64 handle cannot be created, but returns 0 for empty input or a failed
		/// step. decodedData starts as a one-byte array, so the out value is set on those returns
		/// too.
		/// </summary>
		private static int getBase64Decode(string encodestr,out byte[] decodedData)
		{

			decodedData = new byte[1];
			IntPtr hBase64 = NetcaInterop.NetcaPKICryptoNewBase64(0,Base64EncodeFlagNoNL);
			if (hBase64 == IntPtr.Zero)
			{
				throw new NetcaOperatorException(0, "创建base64解密句柄失败！");
			}
			try
			{
				int iret;
				ASCIIEncoding asciiEncoding = new ASCIIEncoding();
				byte[] pBase64data = new byte[encodestr.Length];
				asciiEncoding.GetBytes(encodestr,0,encodestr.Length,pBase64data,0);

				if(pBase64data.Length == 0)
					return 0;
				IntPtr pOut;
				int nOutLen;
				iret = NetcaInterop.NetcaPKICryptoBase64Update(hBase64,pBase64data,pBase64data.Length,out pOut,out nOutLen);
				if(iret != 1)
				{
					return 0;
				}
					
				byte[] DecodeBase64Part0 =  NetcaInteropHelper.GetByteArray(pOut,nOutLen);
				NetcaInterop.NetcaPKICryptoFreeMemory(pOut);		
	
				iret = NetcaInterop.NetcaPKICryptoBase64Final(hBase64,out pOut,out nOutLen);

				if(iret != 1)
				{
					return 0;
				}
				byte[] DecodeBase64Part1 =  NetcaInteropHelper.GetByteArray(pOut,nOutLen);
				NetcaInterop.NetcaPKICryptoFreeMemory(pOut);

				decodedData = new byte[DecodeBase64Part0.Length + DecodeBase64Part1.Length];
				DecodeBase64Part0.CopyTo(decodedData,0);
				DecodeBase64Part1.CopyTo(decodedData,DecodeBase64Part0.Length);

				if(decodedData.Length == 0)
					return 0;

				return 1;
			}
			finally
			{
				NetcaInterop.NetcaPKICryptoFreeBase64(hBase64);
			}
		}

		/// <summary>
		/// The key is disconnected in finally whether or not the write throws, and decryption or
		/// connection errors propagate to the caller.
		/// </summary>
		private static int writeCodeCard(string Envelop, CODECARDFILEVERSION version, bool needVerifyPin)
		{
			string clearstr;
			int clearlen;
			try
			{
				EnvelopOpeator.EnvelopDecode(Envelop,out clearstr,out clearlen, needVerifyPin);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}

			 NETCA_CODECARDCOMLib.Key cardkey = new NETCA_CODECARDCOMLib.Key();
			try
			{
				cardkey.NETCA_ConnectKey(LOGINTYPE.NETCA_LOGINTYPE_NOLOGIN, "");
			}
			catch (System.Exception ex)
			{
				throw ex;
			}

			bool written;
			try
			{
				written = cardkey.NETCA_WriteCodeCardP7b2(clearstr, version);
			}
			catch (System.Exception ex)
			{
				throw ex;
			}
			finally
			{
				cardkey.NETCA_DisConnectKey();
			}
			// 1 only when the key accepted the write.
			return written ? 1 : 0;
		}
		/// <summary>
		/// The two public writers differ only in the CODECARDFILEVERSION they pass.
		/// </summary>
		public static int WriteBussinessCodeFromEnvelop(string Envelop, bool needVerifyPin)
		{
			return writeCodeCard(Envelop, CODECARDFILEVERSION.NETCA_BUSINESSLICENSEFILEVERSION_V1, needVerifyPin);
		}
		public static int WriteOrgeCodeFromEnvelop(string Envelop, bool needVerifyPin)
		{
			return writeCodeCard(Envelop, CODECARDFILEVERSION.NETCA_CODECARDFILEVERSION_V3, needVerifyPin);
		}
		//输入base64编码的字符串，输出已经解密的数据
		//如果解密成功，那么返回1，否者返回其他值
		public static int  EnvelopDecode(string Encodestr,out string clearstr,out int clearlen, bool needVerifyPin) 
		{
			if(Encodestr.Length == 0)
			{
				throw new NetcaOperatorException(256, "base64数据长度为0！");
			}
			clearstr = "";
            clearlen = 0;
			byte[] decodedData;
			if(getBase64Decode(Encodestr,out decodedData) == 0)
			{
				throw new NetcaOperatorException(257, "base64解码失败！");
			}

			IntPtr handle =  GetDeviceHandle();
			if(handle == IntPtr.Zero)
			{	
				throw new NetcaOperatorException(258, "获取设备句柄失败！");
			}
			if(needVerifyPin && VerifyPin(handle) == 0)
			{
				// The device handle is freed on both the failure and success paths before
				// decryption, which does not take it.
				NetcaInterop.NetcaPKICryptoFreeDevice(handle);
				throw new NetcaOperatorException(259, "验证PIN码失败！");
			}
			NetcaInterop.NetcaPKICryptoFreeDevice(handle);
			if(decryptbystep(decodedData,decodedData.Length,out clearstr,out clearlen)== 0) 
			{
				throw new NetcaOperatorException(260, "解密数字信封失败！");
			}

			return 1;
		}
		
		
	}
}
