using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务单例模式支持工作者；
    /// </summary>
    public interface ITTSingletonWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 单例对象；
        /// </summary>
        object Singleton { get; set; }

        /// <summary>
        /// 启动方法；<br/>
        /// 当前任务启动阶段的回调函数；
        /// </summary>
        Action<object> OnStartup { get; set; }

        /// <summary>
        /// 任务退出回调函数；
        /// </summary>
        Action OnDispose { get; set; }
    }
}
