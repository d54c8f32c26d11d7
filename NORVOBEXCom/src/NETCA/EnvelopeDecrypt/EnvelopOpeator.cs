using System;
using System.Windows.Forms;
using System.Text;
using NETCA_CODECARDCOMLib;
using ValviRa.Windows.COM.NETCA.EnvelopeDecrypt;
using NetcaInterop = ValviRa.Windows.COM.NETCA.RegCACerts.Interop;
using NetcaInteropHelper = ValviRa.Windows.COM.NETCA.RegCACerts.InteropHelper;

namespace NORVOBEXCom.NETCA.EnvelopeDecrypt
{
	/// <summary>
	/// Decodes a base64 digital envelope, decrypts it using the first device that can install a
	/// certificate, and writes the plaintext onto the key's code card. The private helpers return 1
	/// on success and 0 on failure.
	/// </summary>
	class EnvelopOpeator
	{
		const int Base64EncodeFlagNoNL = 1;
		/// <summary>
		/// This flag is set once the device monitor call returns 1. Until then, every device lookup
		/// retries that call, and any exception it throws is ignored.
		/// </summary>
		static bool bCreateCache = false;


		private static IntPtr GetDeviceHandle()
		{
			int i = 0;
			int iCount = 0;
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
				catch(System.Exception exception1)
				{
					exception1.ToString();
				}			
			}
			IntPtr hDevices = NetcaInterop.NetcaPKICryptoGetAllDevices(NetcaDefine.NETCA_PKI_DEVICE_TYPE_ANY,NetcaDefine.NETCA_PKI_DEVICE_FLAG_CAN_INSTALL_CERT);
			if (hDevices == IntPtr.Zero)
			{
				return IntPtr.Zero;
			}
			try
			{
				iCount = NetcaInterop.NetcaPKICryptoGetDeviceCount(hDevices);
				// Only the first listed device is returned. An empty list falls through to
				// IntPtr.Zero.
				for (i = 0; i < iCount; i++)
				{
					IntPtr hDevice = NetcaInterop.NetcaPKICryptoGetDevice(hDevices, i);
					return hDevice;
				}
			}
			finally
			{
				NetcaInterop.NetcaPKICryptoFreeDevices(hDevices);
			}
			return IntPtr.Zero;
		}
	    	
		private static int VerifyPin(IntPtr handle)
		{
			VerifyPin VerifyPinDlg = new VerifyPin();
			VerifyPinDlg.SetDeviceHandle(handle);
			if (DialogResult.OK == VerifyPinDlg.ShowDialog())
			{
				VerifyPinDlg.Dispose();
				return 1;
			}
			VerifyPinDlg.Dispose();
			return 0;
		}

		private static int decryptbystep(byte[] cipher,int cipherlen,out string clearstr,out int clearlen)
		{
			clearstr = "";
			clearlen = 0;
			int	iResult;
			IntPtr hEnvelopedData = NetcaInterop.NetcaPKIMsgNewEnvelopedData(0);
			if (hEnvelopedData == IntPtr.Zero)
			{
				return 0;
			}

			try
			{
        				iResult = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptInit(hEnvelopedData);
				if(iResult != 1)
					return 0;   
							
				IntPtr hClearData;
				int iClearDataLen;
				// The whole cipher is passed in a single Update call, and Final returns the bytes that
				// Update held back, such as the last block.
				iResult = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptUpdate(hEnvelopedData,cipher,cipherlen,out hClearData,out iClearDataLen); 
				if(iResult != 1)
					return 0;
				byte[] Decodeinfobyte =  NetcaInteropHelper.GetByteArray(hClearData,iClearDataLen);
				NetcaInterop.NetcaPKICryptoFreeMemory(hClearData);
				iResult = NetcaInterop.NetcaPKIMsgEnvelopedDataDecryptFinal(hEnvelopedData,out hClearData,out iClearDataLen);
				if(iResult != 1)
					return 0;
				byte[] DecodeinfobyteFinal =  NetcaInteropHelper.GetByteArray(hClearData,iClearDataLen);
				NetcaInterop.NetcaPKICryptoFreeMemory(hClearData);
				Array.Resize(ref Decodeinfobyte, Decodeinfobyte.Length + DecodeinfobyteFinal.Length);
				DecodeinfobyteFinal.CopyTo(Decodeinfobyte, Decodeinfobyte.Length - DecodeinfobyteFinal.Length);
				if(Decodeinfobyte.Length ==0)
					return 0;
				ASCIIEncoding asciiEncoding = new ASCIIEncoding();
				// ASCII maps each byte to one char, so clearlen equals the decrypted byte count.
				// Any byte above 0x7F becomes '?'.
				clearstr = asciiEncoding.GetString(Decodeinfobyte);
				clearlen = clearstr.Length;

				return 1;

			}
			finally
			{
        				NetcaInterop.NetcaPKIMsgFreeEnvelopedData(hEnvelopedData);
			}
		}
		private static int getBase64Decode(string encodestr,out byte[] DecodeBasestr)
		{

			string str1 = encodestr;
			DecodeBasestr = new byte[1];
			IntPtr hBase64 = NetcaInterop.NetcaPKICryptoNewBase64(0,Base64EncodeFlagNoNL);
			if (hBase64 == IntPtr.Zero)
			{
				System.Exception e = new NetcaOperatorException(0, "创建base64解密句柄失败！");
				throw e;
			}
			try
			{
				int iResult;
				ASCIIEncoding asciiEncoding = new ASCIIEncoding();
				byte[] base64codestr = new byte[str1.Length];
				// ASCII yields one byte per char, so the buffer is exactly the string length.
				asciiEncoding.GetBytes(str1,0,str1.Length,base64codestr,0);

				if(base64codestr.Length == 0)
					return 0;
				IntPtr outputdata;
				int outdatalen;
				iResult = NetcaInterop.NetcaPKICryptoBase64Update(hBase64,base64codestr,base64codestr.Length,out outputdata,out outdatalen);
				if(iResult != 1)
				{
					return 0;
				}
					
				byte[] DecodeBase64Part0 =  NetcaInteropHelper.GetByteArray(outputdata,outdatalen);
				// The library-owned output is copied into a managed array before it is freed.
				NetcaInterop.NetcaPKICryptoFreeMemory(outputdata);		
	
				System.Text.Encoding.Default.GetString(DecodeBase64Part0); 

				// Final may return trailing bytes that Update held back, so both parts are joined
				// below.
				iResult = NetcaInterop.NetcaPKICryptoBase64Final(hBase64,out outputdata,out outdatalen);

				if(iResult != 1)
				{
					return 0;
				}
				byte[] DecodeBase64Part1 =  NetcaInteropHelper.GetByteArray(outputdata,outdatalen);
				NetcaInterop.NetcaPKICryptoFreeMemory(outputdata);

				DecodeBasestr = new byte[DecodeBase64Part0.Length + DecodeBase64Part1.Length];
				DecodeBase64Part0.CopyTo(DecodeBasestr,0);
				DecodeBase64Part1.CopyTo(DecodeBasestr,DecodeBase64Part0.Length);

				if(DecodeBasestr.Length == 0)
					return 0;

				return 1;
			}
			finally
			{
				NetcaInterop.NetcaPKICryptoFreeBase64(hBase64);
			}
		}

		private static int writeCodeCard(string Envelop, CODECARDFILEVERSION version, bool needVerifyPin)
		{
			string clearstr;
			int clearlen;
			try
			{
				EnvelopOpeator.EnvelopDecode(Envelop,out clearstr,out clearlen, needVerifyPin);
			}
			catch (System.Exception exception1)
			{
				throw exception1;
			}

			 NETCA_CODECARDCOMLib.Key obj2 = new NETCA_CODECARDCOMLib.Key();
			try
			{
				// This connects without logging in and with an empty PIN. Any PIN check has
				// already happened in EnvelopDecode.
				obj2.NETCA_ConnectKey(LOGINTYPE.NETCA_LOGINTYPE_NOLOGIN, "");
			}
			catch (System.Exception exception2)
			{
				throw exception2;
			}

			bool written;
			try
			{
				written = obj2.NETCA_WriteCodeCardP7b2(clearstr, version);
			}
			catch (System.Exception exception3)
			{
				throw exception3;
			}
			finally
			{
				// Disconnect runs even if the write throws. A failed connect throws before this
				// block, so it never reaches this disconnect.
				obj2.NETCA_DisConnectKey();
			}
			// 1 only when the key accepted the write.
			return written ? 1 : 0;
		}
		public static int WriteBussinessCodeFromEnvelop(string Envelop, bool needVerifyPin)
		{
			// Business-licence data is written with file version BUSINESSLICENSEFILEVERSION_V1,
			// and organisation codes with CODECARDFILEVERSION_V3.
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
			// A null input throws NullReferenceException here rather than a
			// NetcaOperatorException.
			if(Encodestr.Length == 0)
			{
				System.Exception e = new NetcaOperatorException(256, "base64数据长度为0！");
				throw e;
			}
			clearstr = "";
            clearlen = 0;
			byte[] DecodeBasestr;
			// Failures are reported as NetcaOperatorException with codes 256 to 260, never as a
			// return value other than 1.
			if(getBase64Decode(Encodestr,out DecodeBasestr) == 0)
			{
				System.Exception e = new NetcaOperatorException(257, "base64解码失败！");
				throw e;
			}

			IntPtr handle =  GetDeviceHandle();
			if(handle == IntPtr.Zero)
			{	
				System.Exception e = new NetcaOperatorException(258, "获取设备句柄失败！");
				throw e;
			}
			if(needVerifyPin && VerifyPin(handle) == 0)
			{
				NetcaInterop.NetcaPKICryptoFreeDevice(handle);
				System.Exception e = new NetcaOperatorException(259, "验证PIN码失败！");
				throw e;
			}
			// Decryption does not take the device handle, so the handle is released as soon as the
			// optional PIN dialog has closed.
			NetcaInterop.NetcaPKICryptoFreeDevice(handle);
			if(decryptbystep(DecodeBasestr,DecodeBasestr.Length,out clearstr,out clearlen)== 0) 
			{
				System.Exception e = new NetcaOperatorException(260, "解密数字信封失败！");
				throw e;
			}

			return 1;
		}
		
		
	}
}
