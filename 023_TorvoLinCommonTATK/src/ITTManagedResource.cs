using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务托管资源接口；
    /// </summary>
    /// <typeparam name="T">托管对象类型；</typeparam>
    public interface ITTManagedResource<T> : ITTResource<T>, IDisposable
    {
    }
}
