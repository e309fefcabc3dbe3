/*
 * Run folds two optional vetoes into one yes or no answer; the worker sits in the task's container
 * under the name CancelWorker.
 */
using System;
using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务取消工作者：任务取消或停止时先询问取消器，再调用OnCancel；两者都没有时允许取消；
    /// </summary>
    public class TTCancelWorkerImpl : ITTCancelWorker, ITTObject, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public string Name
        {
            get { return "CancelWorker"; }
        }

        public ITTCanceller Canceller { get; set; }

        public Func<object, bool> OnCancel { get; set; }

        /// <summary>
        /// An error in either callback is logged and refuses the cancel.
        /// </summary>
        public bool Run(object task)
        {
            // Starting at true is what lets a task with neither check be cancelled.
            bool action = true;
            try
            {
                if (Canceller != null)
                {
                    action = Canceller.OnCancel(task);
                }
                // OnCancel is asked only after the Canceller agreed; if the Canceller returns
                // false, OnCancel never runs and the result is false.
                if (action && OnCancel != null)
                {
                    action = OnCancel(task);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex, "执行任务取消逻辑时发生错误");
                action = false;
            }
            return action;
        }

        public void Dispose()
        {
            // Dropping both references leaves the worker holding no callbacks once the task is
            // done with it.
            Canceller = null;
            OnCancel = null;
        }
    }
}
