namespace Mimevan.Tools.App.Local
{
    /// <inheritdoc cref="IAppObject" />
    /// <summary>
    ///     定义用于向应用域注册<see cref="IAppCacheBean" />的注入器
    /// </summary>
    public interface IAppCacheBeanInjector : IAppBeanInjector, IAppObject, IAppChildren<IAppReptile>
    {
        /// <summary>
        ///     注入一个<see cref="IAppCacheBean" />
        /// </summary>
        /// <param name="param">
        ///     注入参数
        /// </param>
        void InjectFromCache(object param);
    }
}
