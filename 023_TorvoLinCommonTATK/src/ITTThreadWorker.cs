using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务线程工作者；
    /// </summary>
    public interface ITTThreadWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 线程阻塞-唤醒器；<br/>
        /// 用于当前任务线程与子任务线程同步时使用；
        /// </summary>
        AutoResetEvent AutoResetEvent { get; }
    }
}
