using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务锁工作者：每个任务一把锁，任务的运行、停止、取消、检查和调用者都在这把锁内进行；
    /// </summary>
    public class TTLockWorkerImpl : ITTLockWorker, ITTObject, IDisposable
    {
        private object __TaskLock = new object();

        public string Name
        {
            get { return "LockWorker"; }
        }

        public object TaskLock
        {
            get { return __TaskLock; }
        }

        public void Lock()
        {
            Monitor.Enter(__TaskLock);
        }

        public bool TryLock()
        {
            return Monitor.TryEnter(__TaskLock);
        }

        public void Unlock()
        {
            Monitor.Exit(__TaskLock);
        }

        /// <summary>
        /// The lock object is kept, so a thread still holding it can leave its lock block.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
