using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务父工作器；
    /// </summary>
    public interface ITTParentWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 任务对象；
        /// </summary>
        object Task { get; set; }

        /// <summary>
        /// 子任务完成的回调函数；
        /// </summary>
        Action<object> OnChildTaskOver { get; set; }

        /// <summary>
        /// 共享工作器；
        /// </summary>
        ITTSharedWorker SharedWorker { get; set; }

        /// <summary>
        /// 资源工作器；
        /// </summary>
        ITTResourceWorker ResourceWorker { get; }
    }
}
