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
    }
}
