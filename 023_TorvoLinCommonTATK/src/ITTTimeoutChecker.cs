using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 超时检测接口；
    /// </summary>
    public interface ITTTimeoutChecker : ITTObject, IDisposable
    {
        /// <summary>
        /// 是否启用；
        /// </summary>
        bool Enable { get; set; }

        /// <summary>
        /// 错误标志；
        /// </summary>
        bool IsError { get; set; }

        /// <summary>
        /// 重置标志；
        /// </summary>
        bool IsReset { get; set; }

        /// <summary>
        /// 回退(恢复)等待；
        /// </summary>
        bool BackWait { get; set; }

        /// <summary>
        /// 超时总时间；
        /// </summary>
        int Total { get; set; }

        /// <summary>
        /// 前置时间；
        /// </summary>
        int FrontTotal { get; set; }

        /// <summary>
        /// 后置时间；
        /// </summary>
        int BackTotal { get; set; }

        /// <summary>
        /// 重置检测值；
        /// </summary>
        void Reset();

        /// <summary>
        /// 任务执行；
        /// </summary>
        /// <param name="param">任务；</param>
        bool Run(object param);
    }
}
