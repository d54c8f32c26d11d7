using System;
using log4net;
using log4net.Config;
namespace DigitalCertificate
{
    public class LogHelper
    {
        /// <summary>
        /// 写入日志，方法重载
        /// </summary>
        /// <param name="t">日志类型</param>
        /// <param name="ex">异常对象</param>
        public static void WriteLog(Type t, Exception ex)
        {
            ILog log = LogManager.GetLogger(t);
            log.Error("Error", ex);
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="t">日志类型</param>
        /// <param name="msg">需要记录的消息</param>
        public static void WriteLog(Type t, string msg)
        {
            ILog log = LogManager.GetLogger(t);
            log.Error(msg);
        }
    }
}
