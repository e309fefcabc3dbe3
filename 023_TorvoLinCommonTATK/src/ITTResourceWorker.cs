using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务资源管理器；
    /// </summary>
    public interface ITTResourceWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 添加资源；
        /// </summary>
        /// <param name="name">资源名称；</param>
        /// <param name="res">资源，它必须是一个IDisposable接口实例；</param>
        void AddResource<T>(string name, T res) where T : IDisposable;

        /// <summary>
        /// 添加资源；
        /// </summary>
        /// <param name="name">资源名称；</param>
        /// <param name="res">资源；</param>
        void AddResource<T>(string name, ITTResource<T> res);

        /// <summary>
        /// 获取资源；
        /// </summary>
        /// <typeparam name="T">资源类型；</typeparam>
        /// <param name="name">资源名称；</param>
        /// <returns>资源；</returns>
        T GetResource<T>(string name);
    }
}
