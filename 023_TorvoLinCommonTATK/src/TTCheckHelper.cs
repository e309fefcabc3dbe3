/*
 * Looks up a task's TimeoutChecker through its container by name and sets its Enable flag.
 */
namespace TorvoLin.Common.TATK
{
    public static class TTCheckHelper
    {
        /// <summary>
        /// 开启或关闭任务的超时检测；没有超时检测器时什么也不做；
        /// </summary>
        public static void UpdateEnable(object task, bool enable)
        {
            ITTInstance tti = task as ITTInstance;
            if (tti == null)
            {
                return;
            }
            ITTTimeoutChecker timeoutChecker = null;
            // The key must match TTTimeoutCheckerImpl.Name. A task that is not an ITTInstance is
            // ignored in the same silent way.
            tti.TryGetObject("TimeoutChecker", out timeoutChecker);
            if (timeoutChecker == null)
            {
                return;
            }
            timeoutChecker.Enable = enable;
        }
    }
}
