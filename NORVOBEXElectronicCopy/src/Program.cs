/*
 * Launches a Windows Forms USCIForm, passing it two texts decoded from the command-line argument,
 * or two nulls when that argument does not split on '@' into exactly two parts.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace NORVOBEXElectronicCopy
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：参数为“副本Base64@执照Base64”，两段均为 Encoding.Default 文本的 Base64。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string codeCopy = null;
            string licInfo = null;
            // 命令行按空白拆开的参数用空格重新拼接
            string[] info = string.Join(" ", args).Split('@');
            // No '@' or more than one leaves both values null, and bad Base64 in either part
            // throws.
            if (info.Length == 2)
            {
                codeCopy = Encoding.Default.GetString(Convert.FromBase64String(info[0]));
                licInfo = Encoding.Default.GetString(Convert.FromBase64String(info[1]));
            }
            Application.Run(new USCIForm(codeCopy, licInfo));
        }
    }
}
