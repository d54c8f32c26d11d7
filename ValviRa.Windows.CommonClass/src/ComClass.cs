/*
 * Static helpers for the whole client: resolving relative paths against the program or assembly
 * directory, keeping the last found CA type in an ini file beside the program, converting
 * full-width characters to half-width, and swapping control background images. getNORVOBEXType and
 * setNORVOBEXType share one file located through GetPath. The setter rewrites that file
 * completely, so the getter only ever sees the single key line it wrote. The image helpers also
 * use GetPath, so image paths are relative to the program directory.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ValviRa.Windows.CommonClass
{
    /// <summary>
    /// 公共方法：路径、CA类型记录、全角半角转换、按钮图片切换
    /// </summary>
    public static class ComClass
    {
        /// <summary>
        /// The file is resolved against the program's base directory through GetPath, not against
        /// this DLL's directory.
        /// </summary>
        private const string NORVOBEXTypeIniFile = "NORVOBEXType.ini";
        /// <summary>
        /// Includes the '=' so the getter can take everything after it; matching is case-sensitive
        /// and must start at column zero.
        /// </summary>
        private const string NORVOBEXTypeKey = "NORVOBEXType=";

        #region 路径
        /// <summary>
        /// 程序所在目录加相对路径（相对路径以反斜杠分隔）
        /// </summary>
        public static string GetPath(string relPath)
        {
            return CombinePath(AppDomain.CurrentDomain.BaseDirectory, relPath);
        }

        /// <summary>
        /// 本程序集DLL所在目录加相对路径
        /// </summary>
        public static string GetDllPath(string relPath)
        {
            return CombinePath(Path.GetDirectoryName(typeof(ComClass).Assembly.Location), relPath);
        }

        private static string CombinePath(string dir, string relPath)
        {
            // Leading separators are trimmed because Path.Combine returns the second argument
            // alone when it is rooted. For example "\img\a.png" becomes "img\a.png" and lands
            // under dir instead of the drive root.
            string rel = relPath.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(dir, rel);
        }
        #endregion

        #region CA类型记录
        /// <summary>
        /// 读取上次找到的CA类型，没有记录时返回空串
        /// </summary>
        public static string getNORVOBEXType()
        {
            string iniPath = GetPath(NORVOBEXTypeIniFile);
            // A missing file and a missing key both return "", so callers cannot tell them apart.
            if (!File.Exists(iniPath))
            {
                return "";
            }
            foreach (string line in File.ReadAllLines(iniPath))
            {
                // The first matching line wins; the section header and any indented line are
                // skipped.
                if (line.StartsWith(NORVOBEXTypeKey))
                {
                    // Surrounding spaces are dropped, so "NORVOBEXType= X " yields "X".
                    return line.Substring(NORVOBEXTypeKey.Length).Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// 记录本次找到的CA类型
        /// </summary>
        public static void setNORVOBEXType(string caType)
        {
            // Overwrites the whole file, so any other content in it is lost.
            File.WriteAllText(GetPath(NORVOBEXTypeIniFile), "[NORVOBEX]" + Environment.NewLine + NORVOBEXTypeKey + caType + Environment.NewLine);
        }
        #endregion

        #region 全角半角
        /// <summary>
        /// 是否含有全角字符
        /// </summary>
        public static bool IsSBC(string s)
        {
            foreach (char c in s)
            {
                // U+3000 is the ideographic space and U+FF01–U+FF5E is the full-width copy of
                // printable ASCII.
                if (c == '\u3000' || (c >= '\uFF01' && c <= '\uFF5E'))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 全角转半角
        /// </summary>
        public static string ToDBC(string s)
        {
            char[] c = s.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == '\u3000')
                {
                    c[i] = ' ';
                }
                else if (c[i] >= '\uFF01' && c[i] <= '\uFF5E')
                {
                    // Shifts the full-width block onto ASCII 0x21–0x7E, e.g. U+FF21 'Ａ' minus
                    // 0xFEE0 gives 0x41 'A'.
                    c[i] = (char)(c[i] - 0xFEE0);
                }
            }
            return new string(c);
        }
        #endregion

        #region 按钮图片切换
        /// <summary>
        /// 鼠标进入或离开按钮时更换背景图片
        /// </summary>
        public static void button_MouseEnterORLeave(Button btn, Form owner, string imgRelPath)
        {
            Image old = btn.BackgroundImage;
            // The new image is assigned before the old one is disposed, so the control never
            // paints a disposed image, and if FromFile throws the old image stays in place.
            btn.BackgroundImage = Image.FromFile(GetPath(imgRelPath));
            if (old != null) old.Dispose();//释放换下的图片和它的文件
        }

        /// <summary>
        /// 鼠标进入或离开图片框时更换背景图片和鼠标形状
        /// </summary>
        public static void pictureBox_MouseEnterORLeave(PictureBox box, Form owner, string enterOrLeave, string imgRelPath)
        {
            Image old = box.BackgroundImage;
            box.BackgroundImage = Image.FromFile(GetPath(imgRelPath));
            if (old != null) old.Dispose();//释放换下的图片和它的文件
            // Only the exact string "Enter" gives the hand cursor; any other value restores the
            // default.
            box.Cursor = enterOrLeave == "Enter" ? Cursors.Hand : Cursors.Default;
        }
        #endregion
    }
}
