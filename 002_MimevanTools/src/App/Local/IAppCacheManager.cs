using System;
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    ///     定义了一种应用缓存容器的管理逻辑
    /// </summary>
    public interface IAppCacheManager
    {
        /// <summary>
        ///     条目为应用缓存，列表为应用缓存容器中的缓存队列
        /// </summary>
        Dictionary<string, IAppCache> CacheList { get; }

        /// <summary>
        ///     将一个<see cref="IDisposable" />加入缓存池
        /// </summary>
        /// <param name="param">
        ///     要缓存的对象
        /// </param>
        /// <returns>
        ///     缓存识别码
        /// </returns>
        [Obsolete]
        string AddCache(IAppCache param);

        /// <summary>
        ///     将一个应用缓存以曾有的缓存识别码载入容器中
        /// </summary>
        /// <exception cref="T:System.ArgumentNullException">
        ///     当缓存识别码为空的时候
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        ///     当存在一个相同的缓存识别码的时候
        /// </exception>
        void AddCache(IAppCache param, string cacheId);

        /// <summary>
        ///     将一个<see cref="IDisposable" />从缓存池中移除
        /// </summary>
        IAppCache RemoveCache(string param);

        /// <summary>
        ///     在缓存容器根据提供的缓存识别码查询其相应的应用缓存
        /// </summary>
        IAppCache GetCache(string param);
    }
}
