/*
 * Drives a COM-style client the way a web page script would: it loads the type by
 * assembly-qualified name, creates it through reflection and calls each interface method once in a
 * fixed order, printing every result through Run. The two image copies are saved as JPEG files in
 * the output directory, which also becomes the current directory. A 300 ms WinForms timer, started
 * before the client exists, screenshots, logs and closes every form in Application.OpenForms.
 * Nothing else pumps messages, so the timer fires only inside a modal dialog's own loop or during
 * DoEvents, which stops dialogs from blocking the sequence.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using NORVOBEXCom;

namespace NORVOBEXClientHost
{
    #region 网页宿主示例

    /// <summary>
    /// 代替网页宿主：像网页脚本那样按类名创建 NORVOBEXClient_COM，只通过 NORVOBEXClient_Interface
    /// 调用每个方法一次，打印结果，把两个副本存为图片，并把弹出的对话框截图后关闭。
    /// 用法：mono bin/NORVOBEXClientHost.exe [输出目录]
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Absolute output path, set once in Main before any call; SaveImage and CloseDialogs build
        /// their file paths from it.
        /// </summary>
        private static string outDir;
        /// <summary>
        /// Counts across all ticks, so screenshot names (dialog1.png, dialog2.png, …) never repeat
        /// within a run.
        /// </summary>
        private static int dialogCount = 0;

        [STAThread]
        static int Main(string[] args)
        {
            // Resolved before the current directory changes below, so a relative argument such as
            // "out" means the folder under the starting directory.
            outDir = Path.GetFullPath(args.Length > 0 ? args[0] : "NORVOBEXClientHost-out");
            Directory.CreateDirectory(outDir);
            // 证书文件等写在宿主的当前目录
            Environment.CurrentDirectory = outDir;
            Timer timer = new Timer();
            timer.Interval = 300;
            timer.Tick += delegate { CloseDialogs(); };
            timer.Start();

            // throwOnError is true, so a missing assembly or type throws here and ends the program
            // instead of yielding null.
            Type comType = Type.GetType("NORVOBEXCom.NORVOBEXClient_COM, NORVOBEXCom", true);
            NORVOBEXClient_Interface client = (NORVOBEXClient_Interface)Activator.CreateInstance(comType);

            Run("GetNORVOBEXType", () => client.GetNORVOBEXType());
            Run("checkCA", () => client.checkCA());
            Run("GetBLCode", () => client.GetBLCode());
            Run("GetBLCode_SignData", () => client.GetBLCode_SignData());
            Run("GetBLCode_NatureData", () => client.GetBLCode_NatureData());
            Run("GetCCCode", () => client.GetCCCode());
            Run("GetCCCode_SignData", () => client.GetCCCode_SignData());
            Run("GetCCCode_NatureData", () => client.GetCCCode_NatureData());
            Run("GetCerts", () =>
            {
                // Null is passed through so Run prints "(null)"; otherwise the output is the count
                // followed by the space-joined entries.
                string[] certs = client.GetCerts();
                return certs == null ? null : certs.Length + " 张证书：" + string.Join(" ", certs);
            });
            // These methods return nothing, so a fixed marker is printed once they return.
            Run("GetSignCertDetailInfor", () => { client.GetSignCertDetailInfor(); return "完成"; });
            Run("GetEncryptCertDetailInfor", () => { client.GetEncryptCertDetailInfor(); return "完成"; });
            Run("AddCertToIEStore", () => client.AddCertToIEStore());
            Run("RemoveCertFromIEStore", () => client.RemoveCertFromIEStore());
            Run("getLicImageCopy", () => SaveImage(client.getLicImageCopy(), "lic_copy.jpg"));
            Run("getLicByteCopy", () => client.getLicByteCopy());
            Run("getCodeImageCopy", () => SaveImage(client.getCodeImageCopy(), "code_copy.jpg"));
            Run("getCodeByteCopy", () => client.getCodeByteCopy());
            Run("ChangePin", () =>
            {
                // DoEvents processes pending messages, then CloseDialogs closes any form still
                // open, because the timer stops right after and nothing pumps messages later.
                client.ChangePin();
                Application.DoEvents();
                CloseDialogs();
                return "完成";
            });
            timer.Stop();
            return 0;
        }

        /// <summary>
        /// 调用一个方法并打印结果，过长的值只打印开头
        /// </summary>
        private static void Run(string method, Func<object> call)
        {
            Console.WriteLine("== " + method);
            // Exceptions are not caught, so a failing call ends Main and skips the remaining
            // calls.
            object value = call();
            string text = value == null ? "(null)" : value.ToString();
            // Output is cut to 600 characters plus the total length; for example, a 1000-character
            // value prints 600 characters followed by "共 1000".
            if (text.Length > 600)
            {
                text = text.Substring(0, 600) + "…（共 " + text.Length + " 字符）";
            }
            Console.WriteLine("   结果：" + text);
        }

        /// <summary>
        /// 把副本图片保存到输出目录，返回图片大小和文件名
        /// </summary>
        private static string SaveImage(Image image, string fileName)
        {
            // A null image saves nothing and returns null, so Run prints "(null)".
            if (image == null)
            {
                return null;
            }
            image.Save(Path.Combine(outDir, fileName), ImageFormat.Jpeg);
            return image.Width + "x" + image.Height + " -> " + Path.Combine(outDir, fileName);
        }

        /// <summary>
        /// 打印、截图并关闭当前打开的对话框和消息框
        /// </summary>
        private static void CloseDialogs()
        {
            // Close can change Application.OpenForms, so the forms are copied into a list before
            // any is closed.
            foreach (Form form in new List<Form>(EnumerateForms()))
            {
                dialogCount++;
                string file = Path.Combine(outDir, "dialog" + dialogCount + ".png");
                // Math.Max keeps both sizes at least 1, because Bitmap rejects a zero width or
                // height.
                using (Bitmap bitmap = new Bitmap(Math.Max(form.Width, 1), Math.Max(form.Height, 1)))
                {
                    // CopyFromScreen grabs the screen pixels at the form's location, so the form
                    // is repainted first to make the shot show its current content.
                    form.Refresh();
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.CopyFromScreen(form.Location, Point.Empty, bitmap.Size);
                    }
                    bitmap.Save(file, ImageFormat.Png);
                }
                // GetField with NonPublic looks only at the form's own type, not its base classes;
                // a type with a private msgbox_text field supplies its text from it, and any other
                // form falls back to its child controls' text.
                System.Reflection.FieldInfo field = form.GetType().GetField("msgbox_text",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                string text = field != null ? (string)field.GetValue(form) : FormText(form);
                Console.WriteLine("   [对话框 " + form.Text + "] " + text.Replace(Environment.NewLine, " | ") + " -> " + file);
                form.Close();
            }
        }

        private static IEnumerable<Form> EnumerateForms()
        {
            // Wraps the non-generic FormCollection as IEnumerable<Form>, so it can be copied into
            // a List<Form>.
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }

        /// <summary>
        /// 窗体中各控件的文字
        /// </summary>
        private static string FormText(Control control)
        {
            // Only direct children are read, not nested controls; each non-empty text gets a
            // trailing space, so a label "A" and a button "OK" give "A OK ".
            string text = "";
            foreach (Control child in control.Controls)
            {
                if (child.Text != "")
                {
                    text += child.Text + " ";
                }
            }
            return text;
        }
    }

    #endregion
}
