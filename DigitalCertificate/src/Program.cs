/*
 * Opens the digital certificate form as the application's only window and runs its message loop
 * until that window closes.
 */
using System;
using System.Windows.Forms;

namespace DigitalCertificate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：打开数字证书窗口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, or WinForms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DigitalCertificateForm());
        }
    }
}
