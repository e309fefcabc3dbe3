using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务检查工作者；
    /// </summary>
    public interface ITTCheckWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 检查工作者的可用模式；
        /// </summary>
        bool Enable { get; set; }

        /// <summary>
        /// 最多错误数量；
        /// </summary>
        int ErrorMax { get; set; }

        /// <summary>
        /// 检查函数；
        /// </summary>
        Func<object, bool> OnCheck { get; set; }

        /// <summary>
        /// 触发接口；
        /// </summary>
        /// <param name="param">任务对象；</param>
        /// <returns>任务是否能够正常执行；</returns>
        bool Run(object param);
    }
}
