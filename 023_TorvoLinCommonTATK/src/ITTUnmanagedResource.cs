using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务非托管资源接口；
    /// </summary>
    /// <typeparam name="T">非托管对象类型；</typeparam>
    public interface ITTUnmanagedResource<T> : ITTResource<T>, IDisposable
    {
        /// <summary>
        /// 资源释放函数； 
        /// </summary>
        Action<T> OnDispose { get; set; }
    }
}
