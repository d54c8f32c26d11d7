/*
 * Runs the download window on the STA thread, with the link and save directory taken from the
 * arguments, and reads its DownLoadOk flag only after Application.Run returns, once the window has
 * closed.
 */
using System;
using System.Windows.Forms;

namespace updateNORVOBEX
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：参数为最新客户端安装包链接和保存目录，下载成功返回 0，否则返回 1。
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            DownLoadForm form = new DownLoadForm();
            if (args.Length > 0)
            {
                // With no arguments the form keeps its own default link.
                form._norvobexUrl = args[0];
            }
            // 未给保存目录时保存到应用程序目录
            form._strExeDir = args.Length > 1 ? args[1] : Application.StartupPath;
            Application.Run(form);
            return form.DownLoadOk ? 0 : 1;
        }
    }
}
