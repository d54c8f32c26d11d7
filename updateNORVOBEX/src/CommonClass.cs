/*
 * Downloads a file over HTTP into a folder while widening a picture box and setting a percentage
 * label on the form's thread. Another thread can stop the download by setting GAbortDownLoadEvent
 * inside AbortLock; the loop checks the flag under the same lock before posting each update, so
 * nothing is posted once it is set. The partial file is deleted on abort, short read or exception.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using log4net;

namespace updateNORVOBEX
{
    /// <summary>
    /// 升级包下载公共类
    /// </summary>
    public static class CommonClass
    {
        #region 变量区
        private static readonly ILog LOG = LogManager.GetLogger(typeof(CommonClass));

        /// <summary>
        /// 中止下载标志：置为 true 时下载停止
        /// </summary>
        public static bool GAbortDownLoadEvent = false;

        /// <summary>
        /// 中止标志的锁：窗体关闭时在锁内置中止标志，下载线程在锁内确认未中止才向窗体投递，窗体关闭后不再投递
        /// </summary>
        public static readonly object AbortLock = new object();
        #endregion

        #region 下载升级包
        /// <summary>
        /// 通过 HTTP 下载文件到 exeDir 下（文件名取链接中的文件名），边下载边在窗体线程上加宽进度条并显示百分比。
        /// 下载完整返回 true；被中止或未下载完整时删除不完整的文件并返回 false。
        /// </summary>
        /// <param name="url">文件链接</param>
        /// <param name="exeDir">保存目录</param>
        /// <param name="progressBox">进度条图片框，宽度增长到其最大宽度</param>
        /// <param name="rateLabel">显示下载百分比的标签</param>
        public static bool DownLoadFile(string url, string exeDir, PictureBox progressBox, Label rateLabel)
        {
            // The flag is reset here, so setting it before the call has no effect.
            GAbortDownLoadEvent = false;
            string filePath = Path.Combine(exeDir, Path.GetFileName(new Uri(url).LocalPath));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            long received = 0;
            long total;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream netStream = response.GetResponseStream())
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    // ContentLength is -1 when the server sends no length; progress is then never
                    // shown and the final size check is skipped.
                    total = response.ContentLength;
                    byte[] buffer = new byte[8192];
                    int count;
                    // The flag is tested before each read, so an abort stops after at most one
                    // more chunk.
                    while (!GAbortDownLoadEvent && (count = netStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        fileStream.Write(buffer, 0, count);
                        received += count;
                        lock (AbortLock)
                        {
                            // Multiplying before dividing keeps the result exact: a maximum width
                            // of 400 with 3000 of 12000 bytes gives 100 pixels and "25%".
                            if (total > 0 && !GAbortDownLoadEvent)
                            {
                                // 进度条和百分比在窗体线程上更新
                                int width = (int)(progressBox.MaximumSize.Width * received / total);
                                string rate = (received * 100 / total) + "%";
                                progressBox.BeginInvoke((MethodInvoker)delegate
                                {
                                    progressBox.Width = width;
                                    rateLabel.Text = rate;
                                });
                            }
                        }
                    }
                    if (GAbortDownLoadEvent)
                    {
                        request.Abort();
                    }
                }
            }
            catch (Exception ex)
            {
                LOG.Error("下载文件失败：" + url, ex);
                // The exception is rethrown, so callers see it rather than a false result.
                File.Delete(filePath);
                throw;
            }

            if (GAbortDownLoadEvent || (total >= 0 && received != total))
            {
                File.Delete(filePath);
                return false;
            }
            return true;
        }
        #endregion
    }
}
