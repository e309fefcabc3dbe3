/*
 * Contract for a named, disposable task timer whose Run method takes a task object.
 */
using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务计时器接口；
    /// </summary>
    public interface ITTTimer : ITTObject, IDisposable
    {
        void Run(object param);
    }
}
