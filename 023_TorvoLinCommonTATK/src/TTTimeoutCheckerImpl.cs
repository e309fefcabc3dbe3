/*
 * Counts checker ticks for one task and moves the task to a final status once the count reaches
 * its limit. Enable gates everything: while false, Run neither counts nor times out and Reset does
 * nothing.
 */
using System;
using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 超时检测：检查线程每秒调用一次Run，每次计一秒；
    /// 不等待后半段时，计满Total秒即超时；等待后半段时，计满FrontTotal秒关闭任务界面（任务在后台继续），计满BackTotal秒超时；
    /// 超时时IsError为true则任务进入Timeout状态（报告超时），否则进入Stop状态（不报告，关闭界面并结束任务）；
    /// </summary>
    public class TTTimeoutCheckerImpl : ITTTimeoutChecker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Disabling does not clear this count, so a task re-enabled without a Reset while enabled
        /// resumes from where it stopped.
        /// </summary>
        private int __TimeCount = 0;

        public string Name
        {
            get { return "TimeoutChecker"; }
        }

        public bool Enable { get; set; } = false;

        public bool IsError { get; set; } = false;

        public bool IsReset { get; set; } = false;

        public bool BackWait { get; set; } = false;

        public int Total { get; set; } = 5;

        public int FrontTotal { get; set; } = 3;

        public int BackTotal { get; set; } = 5;

        /// <summary>
        /// 重新计时；检测未开启时不起作用；
        /// </summary>
        public void Reset()
        {
            if (Enable)
            {
                __TimeCount = 0;
            }
        }

        /// <summary>
        /// 返回false表示已超时，检查线程随之停止；
        /// </summary>
        public bool Run(object param)
        {
            if (!Enable)
            {
                return true;
            }
            __TimeCount++;
            ITTInstance tti = param as ITTInstance;
            // Example with BackWait true, FrontTotal 3, BackTotal 5: ticks 1 and 2 do nothing,
            // ticks 3 and 4 close the open UI, and tick 5 sets the status and returns false. With
            // BackWait false and Total 5, ticks 1 to 4 return true and tick 5 times out.
            int total = BackWait ? BackTotal : Total;
            if (__TimeCount < total)
            {
                if (BackWait && __TimeCount >= FrontTotal && tti != null)
                {
                    ITTUIWorker uiWorker = null;
                    tti.TryGetObject("UIWorker", out uiWorker);
                    if (uiWorker != null && uiWorker.TaskUI != null)
                    {
                        // Close is attempted on every tick from FrontTotal on for as long as
                        // TaskUI is still set.
                        uiWorker.Close();
                    }
                }
                return true;
            }
            log.Debug("任务超时: Time: {0}", __TimeCount);
            if (tti != null)
            {
                // Without an ITTInstance no status is set, yet false is still returned and
                // checking stops.
                tti.UpdateStatus(IsError ? "Timeout" : "Stop");
            }
            return false;
        }

        public void Dispose()
        {
        }
    }
}
