using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务取消工作者，用于任务被取消时的处理；
    /// </summary>
    public interface ITTCancelWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 取消器，用于判断任务能够被取消；
        /// </summary>
        ITTCanceller Canceller { get; set; }

        /// <summary>
        /// 取消时触发的处理函数；
        /// </summary>
        Func<object, bool> OnCancel { get; set; }

        /// <summary>
        /// 任务被触发时的响应函数；
        /// </summary>
        /// <param name="task">当前任务；</param>
        /// <returns>任务是否能够取消；</returns>
        bool Run(object task);
    }
}
