/*
 * Supplies session objects, each a BaseAppSessionProxy wrapping a session bound to the parent
 * container. It uses the same three routes as the other beans: a private cache, a cache registered
 * with the parent's cache manager under the factory id, and a cache per scope id in the parent's
 * scope manager. Every route stores sessions in a BaseAppSessionCache, whatever the factory says.
 * On a miss it builds the session kind that matches the route: a plain session, a cache session,
 * or a scope session carrying the scope id. The Free methods return an object to the cache of the
 * matching route and throw when that cache or its manager is absent.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough]
    internal class BaseAppSessionBean : IAppPoolBean, IAppScopeBean, IAppCacheBean, IAppBean, IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        private IAppReptile __AppParent;
        private IAppSessionBeanFactory __Factory;
        /// <summary>
        /// Private session cache used by GetValue and Free; it is created on the first GetValue and
        /// disposed in Dispose.
        /// </summary>
        private IAppCache __BeanCache;

        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }
        internal IAppSessionBeanFactory Factory { get => __Factory; set => __Factory = value; }
        internal IAppCache BeanCache { get => __BeanCache; set => __BeanCache = value; }

        public object GetValue()
        {
            if (__BeanCache == null)
            {
                // The session cache is created without an AppParent or Factory, unlike the class
                // bean's pool and list caches.
                __BeanCache = new BaseAppSessionCache();
            }
            object beanObject = __BeanCache.Get();
            if (beanObject == null)
            {
                beanObject = Create();
                __BeanCache.Add(beanObject);
            }
            return beanObject;
        }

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
            // The cache manager is found by its interface's full name; if it is missing, the
            // method throws instead of creating one.
            IAppCacheManager cacheManager = __AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (cacheManager != null)
            {
                IAppCache beanCache = cacheManager.GetCache(__Factory.FactoryId);
                if (beanCache == null)
                {
                    beanCache = new BaseAppSessionCache();
                    // Registered under FactoryId so later cache-route calls with the same factory
                    // id share this cache.
                    cacheManager.AddCache(beanCache, __Factory.FactoryId);
                }
                beanObject = beanCache.Get();
                if (beanObject == null)
                {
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
            IAppScopeManager scopeManager = __AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (scopeManager != null)
            {
                IAppCacheManager cacheManager = scopeManager.GetScope(param);
                if (cacheManager == null)
                {
                    // An unknown scope id opens a new scope on first use, backed by a fresh cache
                    // manager.
                    cacheManager = new BaseAppCacheManager();
                    scopeManager.AddScope(cacheManager, param);
                }
                IAppCache beanCache = cacheManager.GetCache(__Factory.FactoryId);
                if (beanCache == null)
                {
                    beanCache = new BaseAppSessionCache();
                    cacheManager.AddCache(beanCache, __Factory.FactoryId);
                }
                beanObject = beanCache.Get();
                if (beanObject == null)
                {
                    // Each scope id gets its own session object built with that id, so sessions in
                    // different scopes stay apart.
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
        /// Only objects obtained through GetValue belong in the private cache; calling this before
        /// GetValue throws because the cache does not exist yet.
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

        /// <summary>
        /// Never creates a scope or cache; each missing level throws with the factory or scope id
        /// in its message.
        /// </summary>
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
        /// Only the private cache is disposed; caches held by the cache and scope managers outlive
        /// this bean.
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

        /// <summary>
        /// Sessions need no factory type, injection or init step: each one is built directly from
        /// the parent container and wrapped in a proxy.
        /// </summary>
        private object Create()
        {
            return new BaseAppSessionProxy(new BaseAppSession(__AppParent));
        }

        private object CreateFromCache()
        {
            return new BaseAppSessionProxy(new BaseAppCacheSession(__AppParent));
        }

        private object CreateFromScope(string scopeId)
        {
            return new BaseAppSessionProxy(new BaseAppScopeSession(__AppParent, scopeId));
        }
    }
}
