using System;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    ///     打定义了一个用于<see cref="IAppBean" />的扫描器
    /// </summary>
    public interface IAppBeanScanner
    {
        /// <summary>
        ///     执行<see cref="T:Mimevan.Tools.App.Local.IAppBean" />的扫描任务
        /// </summary>
        /// <param name="type">
        ///     类型
        /// </param>
        /// <param name="client">
        ///     <see cref="IAppBean" />的工厂
        /// </param>
        /// <returns>
        ///     表示扫描结果
        /// </returns>
        bool Scan(Type type, IAppFactoryReptile client);
    }
}
