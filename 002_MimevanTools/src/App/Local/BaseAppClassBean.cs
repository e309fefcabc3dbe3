/*
 * Supplies bean instances built from a factory's type through three lookup routes: a cache held by
 * the bean itself, a cache registered with the parent's cache manager under the factory id, and a
 * cache per scope id held by the parent's scope manager. Each route finds or creates an IAppCache
 * and asks it for an object. It uses a pool cache when the factory reports IsPool and a list cache
 * otherwise. On a miss it creates the object by reflection, runs the injector for that route,
 * optionally initializes the object, and adds it to the cache. The Free methods return an object
 * to the cache of the same route, so an object should be freed through the route that supplied it.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough]
    internal class BaseAppClassBean : IAppPoolBean, IAppScopeBean, IAppCacheBean, IAppBean, IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        /// <summary>
        /// Container that managers, injectors and sibling objects are resolved from by name; it
        /// must be set before any Get or Free call.
        /// </summary>
        private IAppReptile __AppParent;
        private IAppClassBeanFactory __Factory;
        /// <summary>
        /// Private cache used only by GetValue and Free; it is created lazily on the first GetValue
        /// and disposed in Dispose.
        /// </summary>
        private IAppCache __BeanCache;

        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }
        internal IAppClassBeanFactory Factory { get => __Factory; set => __Factory = value; }
        internal IAppCache BeanCache { get => __BeanCache; set => __BeanCache = value; }

        public object GetValue()
        {
            // Because the cache is created lazily, calling Free before the first GetValue throws,
            // since no cache exists yet.
            if (__BeanCache == null)
            {
                if (__Factory.IsPool)
                {
                    __BeanCache = new BaseAppPoolCache()
                    {
                        AppParent = __AppParent,
                        Factory = __Factory
                    };
                }
                else
                {
                    __BeanCache = new BaseAppListCache()
                    {
                        AppParent = __AppParent,
                        Factory = __Factory
                    };
                }
            }
            // A null from Get counts as a miss. If Create also returns null because BeanType is
            // null, Add is still called with null and null is returned.
            object beanObject = __BeanCache.Get();
            if (beanObject == null)
            {
                beanObject = Create();
                __BeanCache.Add(beanObject);
            }
            return beanObject;
        }

        /// <summary>
        /// Casts the untyped result; a null result gives default(T), while a non-null object of
        /// another type throws InvalidCastException.
        /// </summary>
        public T GetValue<T>()
        {
            object beanObject = GetValue();
            if (beanObject != null)
            {
                return (T)beanObject;
            }
            return default(T);
        }

        public object GetValueFromCache()
        {
            object beanObject = null;
            // The cache manager is looked up by the full name of its interface. If nothing is
            // registered under that name, or the object is not an IAppCacheManager, the method
            // throws.
            IAppCacheManager cacheManager = __AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (cacheManager != null)
            {
                IAppCache beanCache = cacheManager.GetCache(__Factory.FactoryId);
                if (beanCache == null)
                {
                    if (__Factory.IsPool)
                    {
                        beanCache = new BaseAppPoolCache()
                        {
                            AppParent = __AppParent,
                            Factory = __Factory
                        };
                    }
                    else
                    {
                        beanCache = new BaseAppListCache()
                        {
                            AppParent = __AppParent,
                            Factory = __Factory
                        };
                    }
                    // Registering the new cache under FactoryId lets later cache-route calls that
                    // use the same manager and factory id reuse it.
                    cacheManager.AddCache(beanCache, __Factory.FactoryId);
                }
                beanObject = beanCache.Get();
                if (beanObject == null)
                {
                    // A miss on this route uses CreateFromCache, so injection goes through
                    // IAppCacheBeanInjector instead of the plain injector.
                    beanObject = CreateFromCache();
                    beanCache.Add(beanObject);
                }
            }
            else
            {
                throw new NullReferenceException("无法获取缓存管理器");
            }
            return beanObject;
        }

        public T GetValueFromCache<T>()
        {
            object beanObject = GetValueFromCache();
            if (beanObject != null)
            {
                return (T)beanObject;
            }
            return default(T);
        }

        public object GetValueFromScope(string param)
        {
            object beanObject = null;
            // The scope id in param selects a cache manager, and within it the factory's cache, so
            // each scope id keeps its own instances; for example, ids a and b yield separate
            // objects from separate caches.
            IAppScopeManager scopeManager = __AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (scopeManager != null)
            {
                IAppCacheManager cacheManager = scopeManager.GetScope(param);
                if (cacheManager == null)
                {
                    // A missing scope is created and registered on first use, so any new scope id
                    // opens a new scope without error.
                    cacheManager = new BaseAppCacheManager();
                    scopeManager.AddScope(cacheManager, param);
                }
                IAppCache beanCache = cacheManager.GetCache(__Factory.FactoryId);
                if (beanCache == null)
                {
                    if (__Factory.IsPool)
                    {
                        beanCache = new BaseAppPoolCache()
                        {
                            AppParent = __AppParent,
                            Factory = __Factory
                        };
                    }
                    else
                    {
                        beanCache = new BaseAppListCache()
                        {
                            AppParent = __AppParent,
                            Factory = __Factory
                        };
                    }
                    cacheManager.AddCache(beanCache, __Factory.FactoryId);
                }
                beanObject = beanCache.Get();
                if (beanObject == null)
                {
                    // The scope id is passed on so the scope injector can resolve dependencies
                    // within the same scope.
                    beanObject = CreateFromScope(param);
                    beanCache.Add(beanObject);
                }
            }
            else
            {
                throw new NullReferenceException("无法获取作用域管理器");
            }
            return beanObject;
        }

        public T GetValueFromScope<T>(string param)
        {
            object beanObject = GetValueFromScope(param);
            if (beanObject != null)
            {
                return (T)beanObject;
            }
            return default(T);
        }

        /// <summary>
        /// Returns param to the bean's private cache; only objects obtained through GetValue belong
        /// there.
        /// </summary>
        public void Free(object param)
        {
            if (__BeanCache != null)
            {
                __BeanCache.Free(param);
            }
            else
            {
                throw new NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
            }
        }

        public void FreeFromCache(object param)
        {
            // Unlike the Get routes, FreeFromCache and FreeFromScope never create a manager or
            // cache; a missing one throws NullReferenceException with the factory or scope id in
            // the message.
            IAppCacheManager cacheManager = __AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (cacheManager != null)
            {
                IAppCache beanCache = cacheManager.GetCache(__Factory.FactoryId);
                if (beanCache != null)
                {
                    beanCache.Free(param);
                }
                else
                {
                    throw new NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
                }
            }
            else
            {
                throw new NullReferenceException("无法获取缓存管理器");
            }
        }

        public void FreeFromScope(object param, string scopeId)
        {
            IAppScopeManager scopeManager = __AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (scopeManager != null)
            {
                IAppCacheManager cacheManager = scopeManager.GetScope(scopeId);
                if (cacheManager != null)
                {
                    IAppCache beanCache = cacheManager.GetCache(__Factory.FactoryId);
                    if (beanCache != null)
                    {
                        beanCache.Free(param);
                    }
                    else
                    {
                        throw new NullReferenceException("无法获取缓存：[" + __Factory.FactoryId + "] Scope: [" + scopeId + "]");
                    }
                }
                else
                {
                    throw new NullReferenceException("无法获取缓存管理器：Scope: [" + scopeId + "]");
                }
            }
            else
            {
                throw new NullReferenceException("无法获取作用域管理器");
            }
        }

        /// <summary>
        /// Disposes only the private cache; caches registered with the cache or scope managers are
        /// left to those managers.
        /// </summary>
        public void Dispose()
        {
            if (__BeanCache != null)
            {
                __BeanCache.Dispose();
                __BeanCache = null;
            }
            __Factory = null;
            __AppParent = null;
        }

        public override string ToString()
        {
            return __Factory.ToString();
        }

        /// <summary>
        /// Creates an instance with the type's parameterless constructor and injects dependencies
        /// if the parent exposes an IAppBeanInjector. It then runs the factory's init step when
        /// IsInitializable is set, and returns null when BeanType is null.
        /// </summary>
        private object Create()
        {
            if (__Factory.BeanType != null)
            {
                object beanObject = Activator.CreateInstance(__Factory.BeanType);
                IAppBeanInjector beanInjector = __AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                if (beanInjector != null)
                {
                    beanInjector.Inject(beanObject);
                }
                if (__Factory.IsInitializable)
                {
                    // An explicit InitializationMethod takes precedence. Otherwise the object is
                    // expected to implement IAppInitializable, because the cast result is called
                    // without a null check.
                    if (__Factory.InitializationMethod != null)
                    {
                        __Factory.InitializationMethod.Invoke(beanObject, null);
                    }
                    else
                    {
                        IAppInitializable initializable = beanObject as IAppInitializable;
                        initializable.Initialization();
                    }
                }
                return beanObject;
            }
            return null;
        }

        /// <summary>
        /// Same steps as Create, except that injection goes through
        /// IAppCacheBeanInjector.InjectFromCache.
        /// </summary>
        private object CreateFromCache()
        {
            if (__Factory.BeanType != null)
            {
                object beanObject = Activator.CreateInstance(__Factory.BeanType);
                IAppCacheBeanInjector beanInjector = __AppParent.GetObjectByName(typeof(IAppCacheBeanInjector).FullName) as IAppCacheBeanInjector;
                if (beanInjector != null)
                {
                    beanInjector.InjectFromCache(beanObject);
                }
                if (__Factory.IsInitializable)
                {
                    if (__Factory.InitializationMethod != null)
                    {
                        __Factory.InitializationMethod.Invoke(beanObject, null);
                    }
                    else
                    {
                        IAppInitializable initializable = beanObject as IAppInitializable;
                        initializable.Initialization();
                    }
                }
                return beanObject;
            }
            return null;
        }

        /// <summary>
        /// Same steps as Create, except that injection goes through
        /// IAppScopeBeanInjector.InjectFromScope with the scope id.
        /// </summary>
        private object CreateFromScope(string scopeId)
        {
            if (__Factory.BeanType != null)
            {
                object beanObject = Activator.CreateInstance(__Factory.BeanType);
                IAppScopeBeanInjector beanInjector = __AppParent.GetObjectByName(typeof(IAppScopeBeanInjector).FullName) as IAppScopeBeanInjector;
                if (beanInjector != null)
                {
                    beanInjector.InjectFromScope(beanObject, scopeId);
                }
                if (__Factory.IsInitializable)
                {
                    if (__Factory.InitializationMethod != null)
                    {
                        __Factory.InitializationMethod.Invoke(beanObject, null);
                    }
                    else
                    {
                        IAppInitializable initializable = beanObject as IAppInitializable;
                        initializable.Initialization();
                    }
                }
                return beanObject;
            }
            return null;
        }
    }
}
