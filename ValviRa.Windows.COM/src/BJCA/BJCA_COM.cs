/*
 * Exposes a device's certificate and data functions through static methods that all share one
 * BJCAODC COM object and never let an exception escape. Each method forwards its arguments to a
 * single SZODC_ call. When that call throws, it returns a fixed fallback: 0 from CheckBJCA, false
 * from the bool methods, an empty string from the string methods, null from GetUserCerts and -2
 * from GetLastErrCode. Reads and writes choose a slot by number: slot 2 backs the CC methods and
 * slot 1 the BL methods, while user certificate 1 is the one GetUserEncCert returns. Only
 * GetCCCode changes the data it reads, passing it through StringToXmlClass.ConvertStringToXml.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web.Services;
using BJCAODCOMLib;

namespace ValviRa.Windows.COM.BJCA
{
    public class BJCA_COM
    {

        /// <summary>
        /// Created by the static initializer, outside every try block below, so a failure to create
        /// the COM object surfaces as a TypeInitializationException on first use instead of as a
        /// fallback value; all later calls go through this one object.
        /// </summary>
        private static BJCAODC BJCA_Instance = new BJCAODC();
        /// <summary>
        /// 检测北京CA设备是否存在
        /// 1、表示存在
        /// 0、不存在
        /// </summary>
        public static int CheckBJCA() 
        {
            try
            {
                // A false result and a thrown exception both give 0, so a caller cannot tell an
                // absent device from a failed check.
                bool boolResult = BJCA_Instance.SZODC_CheckDeviceExist();
                if (boolResult)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// 获取用户加密证书
        /// </summary>
        /// <returns>成功返回字符串，否则返回空字符串</returns>
        public static string GetUserEncCert() 
        {
            try
            {
                return BJCA_Instance.SZODC_ReadUserCert(1);
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 获取用户签名证书和加密证书
        /// </summary>
        public static string[] GetUserCerts()
        {
            try
            {
                // The signing certificate (number 2) is added before the encryption one (number
                // 1), and null or empty reads are skipped. The array therefore holds zero to two
                // entries, and an index does not fix the type: with only the encryption
                // certificate present, the result is a one-element array holding it at index 0.
                List<string> lstCerts = new List<string>();
                string strSignUserCert = BJCA_Instance.SZODC_ReadUserCert(2);
                if (!string.IsNullOrEmpty(strSignUserCert))
                {
                    lstCerts.Add(strSignUserCert); 
                }
                string strEncUserCert = BJCA_Instance.SZODC_ReadUserCert(1);
                if (!string.IsNullOrEmpty(strEncUserCert))
                {
                    lstCerts.Add(strEncUserCert);
                }
                if (lstCerts.Count>0)
                {
                    string[] strArrRet = new string[lstCerts.Count];
                    int iNum = 0;
                    foreach (string item in lstCerts)
	                {
		               strArrRet[iNum]=item;
                       iNum++;
	                }
                     return strArrRet;
                 }else
                 {
                     // Finding no certificate gives null, not an empty array, the same result as
                     // an exception.
                     return null;
                 }
             }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 查看入参指定的cert证书的详细信息
        /// </summary>
        public static bool ViewCertDetails(string certPath) 
        {
            try
            {
                return BJCA_Instance.SZODC_ViewCertDetails(certPath);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 导出指定类型（加密或者签名证书）
        /// </summary>
        public static bool ExportCertToFile(int type, string certPath)
        {
            try
            {
                return BJCA_Instance.SZODC_ExportCertToFile(type, certPath);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 获取加密数据
        /// </summary>
        public static string GetCCCode() 
        {
            try
            {
                string cc = BJCA_Instance.SZODC_ReadExtInfo(2);
                string ret = "";
                // Null or empty data skips the conversion and returns an empty string; an
                // exception inside ConvertStringToXml also ends in the empty string.
                if (!string.IsNullOrEmpty(cc))
                {
                     ret=StringToXmlClass.ConvertStringToXml(cc);
                }
                return ret;
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 读取签名的信息
        /// </summary>
        public static string GetCCCodeSignatureInfo() 
        {
            try
            {
                // Reads the signature for the same slot 2 that GetCCCode reads, returned as given
                // without XML conversion.
                return BJCA_Instance.SZODC_ReadExtSignInfo(2);
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 写入加密数据
        /// </summary>
        public static bool SetCCCode(string ccode) 
        {
            try
            {
                // Writes slot 2, the one GetCCCode and GetCCCodeSignatureInfo read back.
                return BJCA_Instance.SZODC_WriteExtInfo(2, ccode);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads slot 1, the one SetBLCode writes; unlike GetCCCode, the text is returned without
        /// conversion.
        /// </summary>
        public static string GetBLCode() 
        {
            try
            {
                return BJCA_Instance.SZODC_ReadExtInfo(1);
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 读取签名的信息
        /// </summary>
        public static string GetBLCodeSignatureInfo()
        {
            try
            {
                return BJCA_Instance.SZODC_ReadExtSignInfo(1);
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 写入加密数据
        /// </summary>
        public static bool SetBLCode(string blInfo) 
        {
            try
            {
                return BJCA_Instance.SZODC_WriteExtInfo(1, blInfo);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 修改口令
        /// </summary>
        public static bool ChangeUserPIN(string OldPIN,string newPIN) 
        {
            try
            {
                // false covers both a rejected change and an exception from the COM call.
                return BJCA_Instance.SZODC_ChangeUserPIN(OldPIN, newPIN);
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static bool UpdateCert() 
        {
            try
            {
                return BJCA_Instance.SZODC_UpdateCert();
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 验证证书口令
        /// </summary>
        public static bool VerifyPin(string pin)
        {
            try
            {
                return BJCA_Instance.SZODC_CheckUserPIN(pin);
            }
            catch (Exception)
            {
                return false;
            }
        }
        public static int GetLastErrCode()
        {
            try
            {
                // -2 is the value this wrapper returns when reading the code throws; any other
                // value comes from the COM object.
                return BJCA_Instance.SZODC_GetLastErrCode();
            }
            catch (Exception)
            {
                return -2;
            }
        }
        /// <summary>
        /// 解密数据
        /// </summary>
        public static string EnvelopDecrypt(string EnvelopData) 
        {
            try
            {
                return BJCA_Instance.SZODC_EnvelopDecrypt(EnvelopData);
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 加密数据
        /// </summary>
        public static string EnvelopEncrypt(string encCert,string EnvelopData) 
        {
            try
            {
                // The certificate string is passed first and the data second; an exception gives
                // an empty string, as in EnvelopDecrypt.
                return BJCA_Instance.SZODC_EnvelopEncrypt(encCert,EnvelopData);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
