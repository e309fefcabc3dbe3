/*
 * Registers the framework's own objects in the reptile under interface names, then builds the
 * application and cache sessions over that same reptile. The scope manager is both kept in a field
 * and registered, so beans asking for IAppScopeManager share the instance CreateScope and
 * DeleteScope use. Every scope session is a new wrapper over the reptile keyed by scope id.
 * Deleting a scope disposes the cache manager the scope manager hands back. Dispose releases the
 * reptile once.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Custom.Local;

namespace Mimevan.Tools.Server
{
    /// <summary>
    /// A running application: the framework's own objects (caches, scopes, injector, releaser,
    /// the session beans and the application itself) beside the scanned beans.
    /// </summary>
    internal class BaseApplication : IApplication
    {
        private IAppReptile Reptile;

        private IAppScopeManager ScopeManager = new BaseAppScopeManager();

        public IAppSession AppSession { get; }

        public IAppSession CacheSession { get; }

        public BaseApplication(IAppReptile reptile)
        {
            Reptile = reptile;
            reptile.AddObjectByName(new BaseAppCacheManager(), typeof(IAppCacheManager).FullName);
            reptile.AddObjectByName((IAppObject)ScopeManager, typeof(IAppScopeManager).FullName);
            // One injector is registered under three names, so all three interfaces resolve to the
            // same object. AppParent ties it back to this reptile.
            reptile.AddObjectByName(new BaseAppBeanInjector() { AppParent = reptile }, new[]
            {
                typeof(IAppBeanInjector).FullName, typeof(IAppCacheBeanInjector).FullName, typeof(IAppScopeBeanInjector).FullName
            });
            reptile.AddObjectByName(new BaseAppBeanReleaser(), typeof(IAppBeanReleaser).FullName);
            AddSessionBean(new BaseAppSessionBeanFactory(), typeof(IAppSession).FullName);
            AddSessionBean(new BaseServerSessionBeanFactory(), typeof(IServerSession).FullName);
            // The application is registered through a wrapper under the name IApplication, so
            // beans can be given it by that name.
            reptile.AddObjectByName(new BaseAppCustomBean(this), typeof(IApplication).FullName);
            AppSession = new BaseAppSession(reptile);
            CacheSession = new BaseAppCacheSession(reptile);
        }

        private void AddSessionBean(IAppSessionBeanFactory factory, string name)
        {
            // The id that AddObjectByName returns is kept on the factory as FactoryId, tying the
            // factory to the bean it generated.
            factory.FactoryId = Reptile.AddObjectByName(factory.GenerateAppObject(Reptile), name);
        }

        private void AddSessionBean(IServerSessionBeanFactory factory, string name)
        {
            factory.FactoryId = Reptile.AddObjectByName(factory.GenerateAppObject(Reptile), name);
        }

        public IAppSession GetScopeSession(string param)
        {
            return new BaseAppScopeSession(Reptile, param);
        }

        public string CreateScope(out IAppSession param)
        {
            // The same id is returned and used to build the session handed back through param.
            string scopeId = ScopeManager.CreateScope();
            param = GetScopeSession(scopeId);
            return scopeId;
        }

        public void DeleteScope(string param)
        {
            IAppCacheManager cacheManager = ScopeManager.RemoveScope(param);
            (cacheManager as System.IDisposable)?.Dispose();
        }

        public void Dispose()
        {
            if (Reptile != null)
            {
                IAppReptile reptile = Reptile;
                // Reptile is cleared before disposing it, so a second Dispose, even one reached
                // during the first, finds null and does nothing.
                Reptile = null;
                (reptile as System.IDisposable)?.Dispose();
            }
        }
    }
}
