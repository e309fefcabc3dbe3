using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务托管资源；
    /// </summary>
    /// <typeparam name="T">资源类型；</typeparam>
    public interface ITTResource<T> : IDisposable
    {
        /// <summary>
        /// 任务资源实例；
        /// </summary>
        T Tag { get; set; }
    }
}
