/*
 * Child bean factory contract bound to a PropertyInfo, with an IAppFactoryReptile as its parent.
 */
using System;
using System.Reflection;

namespace Mimevan.Tools.App.Local
{
    public interface IAppPropertyBeanFactory : IAppChildBeanFactory, IAppBeanFactory, IAppFactory, IAppChildren<IAppFactoryReptile>, IDisposable
    {
        PropertyInfo BeanProperty { get; }
    }
}
