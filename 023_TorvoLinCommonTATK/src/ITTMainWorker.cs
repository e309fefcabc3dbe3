using System;
using System.Threading;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 主工作体接口，用于实现多线程任务的对象等待模式；
    /// </summary>
    public interface ITTMainWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 执行同步的跨线程调用或消息的接收和回应；<br/>
        /// <inheritdoc cref="AutoResetEvent.WaitOne()"/>
        /// </summary>
        AutoResetEvent ARE { get; set; }

        /// <summary>
        /// 任务结果；
        /// </summary>
        object TaskResult { get; set; }
    }
}
