/*
 * Failure exception for NETCA envelope operations that carries an integer code, set once by the
 * constructor, beside its message.
 */
using System;

namespace ValviRa.Windows.COM.NETCA.EnvelopeDecrypt
{
    /// <summary>
    /// NETCA 数字信封操作失败，Message 为给用户看的提示
    /// </summary>
    public class NetcaOperatorException : Exception
    {
        /// <summary>错误码</summary>
        public int Code { get; private set; }

        public NetcaOperatorException(int code, string message) : base(message)
        {
            Code = code;
        }
    }
}
