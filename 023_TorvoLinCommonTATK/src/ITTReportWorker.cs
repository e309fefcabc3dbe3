using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务结果汇报工作者；
    /// </summary>
    public interface ITTReportWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 结果汇报对象；
        /// </summary>
        object Reporter { get; set; }

        /// <summary>
        /// 结果汇报对象创建函数；
        /// </summary>
        Func<object> OnCreateReporter { get; set; }

        /// <summary>
        /// 任务启动回调函数；
        /// </summary>
        /// <param name="param">任务对象；</param>
        void Startup(object param);
    }
}
