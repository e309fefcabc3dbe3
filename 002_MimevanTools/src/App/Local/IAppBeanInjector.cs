using System;

namespace Mimevan.Tools.App.Local
{
    /// <inheritdoc cref="IAppObject" />
    /// <summary>
    ///     定义用于向应用域注册<see cref="IAppBean" />的注入器
    /// </summary>
    public interface IAppBeanInjector : IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        /// <summary>
        ///     注入一个<see cref="IAppBean" />
        /// </summary>
        /// <param name="param">
        ///     注入参数
        /// </param>
        void Inject(object param);
    }
}
