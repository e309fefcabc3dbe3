namespace TorvoLin.Common.TATK
{
    public static class TTLockHelper
    {
        /// <summary>
        /// 获取任务锁；不是任务或任务没有锁工作者时返回null；
        /// </summary>
        public static object GetTaskLock(object param)
        {
            ITTInstance tti = param as ITTInstance;
            if (tti == null)
            {
                return null;
            }
            ITTLockWorker lockWorker = null;
            tti.TryGetObject("LockWorker", out lockWorker);
            if (lockWorker == null)
            {
                return null;
            }
            return lockWorker.TaskLock;
        }

        /// <summary>
        /// For an asynchronous call's end: when the calling thread holds the lock of the task in the call's state (a
        /// library ended a short call on the thread that began it, under that lock), the end is handed to a thread of
        /// its own, which waits for the lock, and true is returned; else false, and the caller handles the end.
        /// </summary>
        public static bool EndOnOwnThreadIfLockHeld(System.IAsyncResult param, System.AsyncCallback callback)
        {
            object taskLock = GetTaskLock(param?.AsyncState);
            if (taskLock == null || !System.Threading.Monitor.IsEntered(taskLock))
            {
                return false;
            }
            System.Threading.ThreadPool.QueueUserWorkItem(_ => callback(param));
            return true;
        }
    }
}
