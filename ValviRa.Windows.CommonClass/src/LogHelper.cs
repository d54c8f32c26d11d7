/*
 * Writes an exception or a message at Error level through a log4net logger named after the given
 * type.
 */
using log4net;
using System;

namespace ValviRa.Windows.CommonClass
{
    public class LogHelper
    {
        public static void WriteLog(Type t, Exception ex)
        {
            ILog log = log4net.LogManager.GetLogger(t);
            log.Error("Error", ex);
        }

        public static void WriteLog(Type t, string msg)
        {
            ILog log = log4net.LogManager.GetLogger(t);
            log.Error(msg);
        }
    }
}
