using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 状态触发接口；
    /// </summary>
    public interface ITTStatusTrigger : IDisposable
    {
        /// <summary>
        /// 不同阶段的状态值；
        /// </summary>
        string[] StatusArray { get; }

        /// <summary>
        /// 状态响应函数；
        /// </summary>
        /// <param name="task">当前任务；</param>
        void OnStatus(object task);
    }

    /// <summary>
    /// 任务状态工作者；
    /// </summary>
    public interface ITTStatusWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 状态；
        /// </summary>
        string Status { get; set; }

        /// <summary>
        /// 添加状态触发器；
        /// </summary>
        /// <param name="param">状态触发器；</param>
        void AddTrigger(ITTStatusTrigger param);

        /// <summary>
        /// 状态响应函数；
        /// </summary>
        /// <param name="param">当前任务对象；</param>
        void OnStatus(object param);
    }
}
