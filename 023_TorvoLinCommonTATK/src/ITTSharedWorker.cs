using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 跨任务共享资源管理器；
    /// </summary>
    public interface ITTSharedWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 添加共享资源；
        /// </summary>
        /// <param name="name">共享资源名称；</param>
        /// <param name="res">共享资源；</param>
        void AddResource(string name, object res);

        /// <summary>
        /// 获取共享资源；
        /// </summary>
        /// <typeparam name="T">共享资源类型；</typeparam>
        /// <param name="name">共享资源名称；</param>
        /// <returns>共享资源；</returns>
        T GetResource<T>(string name);
    }
}
