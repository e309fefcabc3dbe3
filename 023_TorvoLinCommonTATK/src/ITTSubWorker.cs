using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务子工作者；
    /// </summary>
    public interface ITTSubWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 子任务对象；
        /// </summary>
        object Task { get; set; }
    }
}
