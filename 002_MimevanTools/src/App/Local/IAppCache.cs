using System;
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <inheritdoc cref="IDisposable" />
    /// <summary>
    ///     定义了一种应用缓存的行为逻辑
    ///     <para />
    ///     <see cref="IAppCache" />用于存储程序内的实例化组件，可以作为一个缓存池现实
    /// </summary>
    public interface IAppCache : IEnumerable<object>, IDisposable
    {
        /// <summary>
        ///     获取容器已经缓存的对象的数量
        /// </summary>
        int Count { get; }

        /// <summary>
        ///     将任意对象加载至容器底层
        /// </summary>
        /// <param name="param">
        ///     要加载的对象
        /// </param>
        void Add(object param);

        /// <summary>
        ///     从缓存容器中获取一个对象
        /// </summary>
        /// <exception cref="T:Mimevan.Tools.App.Local.AppCacheEmptyException">
        ///     当前容器是空的时候
        /// </exception>
        object Get();


        /// <summary>
        ///     将一个对象缓存至容器
        /// </summary>
        /// <param name="param">
        ///     对象
        /// </param>
        void Free(object param);

        /// <summary>
        ///     清空缓存容器中的对象
        /// </summary>
        void Clear();
    }
}
