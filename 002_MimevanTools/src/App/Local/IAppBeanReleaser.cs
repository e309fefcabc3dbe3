using System;

namespace Mimevan.Tools.App.Local
{
    /// <inheritdoc cref="IAppObject" />
    /// <summary>
    ///     定义释放<see cref="IAppBean" />的释放器，将<see cref="IAppBean" />从应用域中移除
    /// </summary>
    public interface IAppBeanReleaser : IAppObject, IDisposable
    {
        /// <summary>
        ///     释放一个<see cref="IAppBean" />
        /// </summary>
        /// <param name="param">
        ///     释放参数
        /// </param>
        void Free(object param);
    }
}
