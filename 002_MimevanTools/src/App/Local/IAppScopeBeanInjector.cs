/*
 * Injector contract that fills an object from a scope id, with an IAppReptile as its parent.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    public interface IAppScopeBeanInjector : IAppCacheBeanInjector, IAppBeanInjector, IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        void InjectFromScope(object param, string scopeId);
    }
}
