using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务锁工作者；
    /// </summary>
    /// <remarks>
    /// 用于实现独立任务执行时的多线程资源同步；
    /// </remarks>
    public interface ITTLockWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 获取任务锁；
        /// </summary>
        object TaskLock { get; }

        /// <summary>
        /// <inheritdoc cref="System.Threading.Monitor.Enter(object)"/>
        /// </summary>
        void Lock();

        /// <summary>
        /// <inheritdoc cref="System.Threading.Monitor.TryEnter(object)"/>
        /// </summary>
        bool TryLock();

        /// <summary>
        /// <inheritdoc cref="System.Threading.Monitor.Exit(object)"/>
        /// </summary>
        void Unlock();
    }
}
