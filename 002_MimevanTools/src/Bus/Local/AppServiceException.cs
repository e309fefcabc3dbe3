using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Bus.Local
{
    /// <summary>
    /// 服务例外
    /// </summary>
    public sealed class AppServiceException : Exception
    {
        /// <summary>
        /// Carried alongside the message so callers can branch on a numeric code without parsing
        /// text.
        /// </summary>
        private int __Code;
        /// <summary>
        /// 错误代码
        /// </summary>
        public int Code => __Code;
        private string __Info;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string Info => __Info;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="code">错误代码</param>
        /// <param name="info">错误信息</param>
        public AppServiceException(int code, string info) : base(info)
        {
            __Code = code;
            // Info repeats the message given to the base constructor, so Info and Message hold the
            // same text.
            __Info = info;
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="code">错误代码</param>
        /// <param name="info">错误信息</param>
        /// <param name="innerException">内部例外</param>
        public AppServiceException(int code, string info, Exception innerException) : base(info, innerException)
        {
            __Code = code;
            __Info = info;
        }
    }
}
