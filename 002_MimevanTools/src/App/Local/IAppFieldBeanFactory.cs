/*
 * Child bean factory contract bound to a FieldInfo, with an IAppFactoryReptile as its parent.
 */
using System;
using System.Reflection;

namespace Mimevan.Tools.App.Local
{
    public interface IAppFieldBeanFactory : IAppChildBeanFactory, IAppBeanFactory, IAppFactory, IAppChildren<IAppFactoryReptile>, IDisposable
    {
        FieldInfo BeanField { get; }
    }
}
