using System;

namespace Mimevan.Tools.App.Local
{
    /// <inheritdoc cref="IAppBeanFactory" />
    /// <inheritdoc cref="IAppChildren{IAppFactoryReptile}" />
    /// <inheritdoc cref="IDisposable" />
    /// <summary>
    ///     定义一个附属于其它工厂的组件工厂
    ///     <para />
    ///     <see cref="IAppChildBeanFactory" />在注册为<see cref="IAppBean" />后，可以投入
    ///     <see cref="IAppFactory" />进行使用
    /// </summary>
    public interface IAppChildBeanFactory : IAppBeanFactory, IAppFactory, IAppChildren<IAppFactoryReptile>, IDisposable
    {
        /// <summary>
        ///     获取或设置父工厂的<see cref="P:Mimevan.Tools.App.Local.IAppChildren`1.AppId" />
        /// </summary>
        string ParentFactoryId { get; set; }
    }
}
