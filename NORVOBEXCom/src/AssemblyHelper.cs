/*
 * Loads an embedded image by name, and logs and returns null when the resource is absent.
 */
using System.Drawing;
using System.IO;
using System.Reflection;

namespace NORVOBEXCom
{
    #region 程序集资源

    /// <summary>
    /// 读取本程序集内嵌的图片资源
    /// </summary>
    public static class AssemblyHelper
    {
        /// <summary>
        /// 按资源名（不含程序集名前缀，如 img.licCopyImg.qiyefaren.jpg）读取内嵌图片，找不到时返回 null
        /// </summary>
        public static Image GetImage(string resourceName)
        {
            Assembly assembly = typeof(AssemblyHelper).Assembly;
            // The manifest name is the assembly's simple name, a dot, then the given name: for
            // assembly X and img.a.jpg it looks up X.img.a.jpg.
            Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + resourceName);
            if (stream == null)
            {
                ValviRa.Windows.CommonClass.LogHelper.WriteLog(typeof(AssemblyHelper), "未找到内嵌图片：" + resourceName);
                return null;
            }
            return Image.FromStream(stream);
        }
    }

    #endregion
}
