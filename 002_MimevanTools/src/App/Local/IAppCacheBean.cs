namespace Mimevan.Tools.App.Local
{
    /// <inheritdoc cref="IAppBean" />
    /// <summary>
    ///     定义可提供缓存支持的<see cref="IAppBean" />
    /// </summary>
    public interface IAppCacheBean : IAppBean, IAppObject
    {
        /// <summary>
        ///     获取<see cref="IAppCacheBean" />所缓存的数据
        /// </summary>
        /// <returns>
        ///     用<see cref="T:System.Object" />封装缓存的数据
        /// </returns>
        object GetValueFromCache();

        /// <inheritdoc cref="GetValueFromCache" />
        /// <summary>
        ///     获取<see cref="IAppCacheBean" />所缓存的数据
        /// </summary>
        T GetValueFromCache<T>();
    }
}
