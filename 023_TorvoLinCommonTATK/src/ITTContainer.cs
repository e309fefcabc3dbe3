using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务容器，用于任务执行期间的数据上下文绑定；
    /// </summary>
    public interface ITTContainer : IDisposable
    {
        /// <summary>
        /// 添加对象；
        /// </summary>
        /// <param name="param">任务参数，它是拥有唯一名称的ITTObject实例；</param>
        void AddObject(ITTObject param);

        /// <summary>
        /// 获取对象；
        /// </summary>
        /// <typeparam name="T">对象类型；</typeparam>
        /// <param name="param">对象名称；</param>
        /// <returns>指定名称的T实例；</returns>
        T GetObject<T>(string param);

        /// <summary>
        /// 尝试获取对象；
        /// </summary>
        /// <typeparam name="T">对象类型；</typeparam>
        /// <param name="name">对象名称；</param>
        /// <param name="t">返回的对象；</param>
        /// <returns>返回true表示成功获取对象，否则返回false；</returns>
        bool TryGetObject<T>(string name, out T t);

        /// <summary>
        /// 移除对象；
        /// </summary>
        /// <typeparam name="T">对象类型；</typeparam>
        /// <param name="name">指定名称；</param>
        /// <returns>移除的对象；</returns>
        T RemoveObject<T>(string name);
    }
}
