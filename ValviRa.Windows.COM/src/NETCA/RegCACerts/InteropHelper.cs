/*
 * Converts between unmanaged buffers and managed bytes, strings and structs for the native interop
 * code; GetUtf8String combines length scanning and copying to read a zero-terminated string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ValviRa.Windows.COM.NETCA.RegCACerts
{
    /// <summary>
    /// 非托管内存与托管数据之间的转换
    /// </summary>
    public static class InteropHelper
    {
        /// <summary>从非托管内存复制 len 个字节</summary>
        public static byte[] GetByteArray(IntPtr p, int len)
        {
            // A negative length gives an empty array, and a zero pointer with a positive length
            // gives that many zero bytes.
            byte[] bytes = new byte[Math.Max(0, len)];
            if (p != IntPtr.Zero && len > 0)
            {
                Marshal.Copy(p, bytes, 0, len);
            }
            return bytes;
        }

        /// <summary>以 0 结尾的字符串的字节数</summary>
        public static int GetStringLength(IntPtr p)
        {
            int len = 0;
            if (p != IntPtr.Zero)
            {
                // Scans byte by byte until the first zero, so the memory must actually be
                // zero-terminated.
                while (Marshal.ReadByte(p, len) != 0)
                {
                    len++;
                }
            }
            return len;
        }

        /// <summary>读取以 0 结尾的 UTF-8 字符串</summary>
        public static string GetUtf8String(IntPtr p)
        {
            return Encoding.UTF8.GetString(GetByteArray(p, GetStringLength(p)));
        }

        /// <summary>UTF-8 编码，末尾加一个 0 字节</summary>
        public static byte[] Utf8Encode(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            Array.Resize(ref bytes, bytes.Length + 1);
            return bytes;
        }

        /// <summary>字节数组转为结构体</summary>
        public static object BytesToStruct(byte[] bytes, Type t)
        {
            // Pinning keeps the array from moving while PtrToStructure reads it; bytes must be at
            // least as long as the structure.
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), t);
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
