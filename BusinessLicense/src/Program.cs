/*
 * Starts the desktop app. It hooks global exception handlers, rejoins the command-line arguments,
 * and splits them at '@' into a registration number and a Base64 message. It then picks which
 * license form to run. Only a trimmed 18-character number with one of two fixed 8-character
 * prefixes opens RectangleLicense; every other case, including no arguments, opens
 * ElectronicLicense with the decoded message or null.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using ValviRa.Windows.CommonClass;
using log4net;
using System.Reflection;

[assembly: log4net.Config.XmlConfigurator(Watch = false)]

namespace BusinessLicense
{
    static class Program
    {
        private static ILog LOG = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        ///  应用程序的主入口点.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //界面线程异常和其他未处理异常：写日志并提示
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Must run before any form is created; CatchException sends UI-thread exceptions to
            // Application_ThreadException instead of the default dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string entRegNo = null;
            string msg = null;

            if (args.Length == 0)
            {
                Application.Run(new ElectronicLicense(msg));
            }
            else
            {
                int count = args.Length;
                string record = null;
                for (int i = 0; i < count; i++)
                {
                    // Each argument is followed by a space, so text split by the shell is
                    // rejoined; the trailing space lands on the Base64 part, which
                    // FromBase64String skips as whitespace.
                    record += args[i] + " ";
                }

                string[] recordParts = record.Split('@');
                int partCount = recordParts.Length;
                // Only exactly one '@' is accepted: for "A@B" the parts are "A" and "B ", and the
                // message is decoded with the system default code page. With no '@' or several,
                // both values stay null.
                if (partCount == 2)
                {
                    entRegNo = recordParts[0];
                    byte[] bytes = Convert.FromBase64String(recordParts[1]);
                    msg = System.Text.Encoding.Default.GetString(bytes);
                }
                // An empty number or "-1" is treated like a missing one and falls through to
                // ElectronicLicense.
                if (entRegNo != null && entRegNo != "" && entRegNo != "-1")
                {
                    if (entRegNo.Trim().Length == 18)
                    {
                        string regNoPrefix = entRegNo.Trim().Substring(0, 8);
                        if (regNoPrefix == "91440300" || regNoPrefix == "92440300")
                        {
                            Application.Run(new RectangleLicense(msg));
                        }
                        else
                        {
                            Application.Run(new ElectronicLicense(msg));
                        }
                    }
                    else
                    {
                        Application.Run(new ElectronicLicense(msg));
                    }
                }
                else
                {
                    Application.Run(new ElectronicLicense(msg));
                }
            }
        }

        /// <summary>
        /// Logs the exception, shows its message, then exits the whole application rather than
        /// continuing.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            LOG.Error(e.Exception);
            MessageBox.Show(e.Exception.Message, "线程异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            LOG.Error(ex);
            MessageBox.Show(ex.Message, "应用程序异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
        }
    }
}
