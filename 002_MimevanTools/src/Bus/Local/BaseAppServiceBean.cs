/*
 * Hands out instances of one bean type from three pools: a private per-bean cache, a shared cache
 * held by an IAppCacheManager under the factory id, and per-scope caches reached through an
 * IAppScopeManager. Each lookup first asks its cache for a freed instance. Only when none is free
 * does it build one with Activator.CreateInstance, pass it to the matching injector found on
 * AppParent by interface full name, and record it as in use. The Free methods return an instance
 * to the same cache so a later lookup reuses it. AppParent and Factory must both be set before any
 * call, as BaseAppServiceBeanFactory.GenerateAppObject does.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Bus.Local
{
    [System.Diagnostics.DebuggerStepThrough()]
    internal class BaseAppServiceBean : IAppPoolBean, IAppScopeBean, IAppCacheBean
    {

        /// <summary>
        /// Container that managers, injectors and releasers are looked up on, by the full name of
        /// their interface type.
        /// </summary>
        private IAppReptile __AppParent;

        public IAppReptile AppParent
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return __AppParent;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                __AppParent = value;
            }
        }

        /// <summary>
        /// Supplies FactoryId, which keys the shared and scoped caches, and BeanType, the type that
        /// gets instantiated.
        /// </summary>
        private IAppServiceBeanFactory __Factory;

        internal IAppServiceBeanFactory Factory
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return __Factory;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                __Factory = value;
            }
        }

        /// <summary>
        /// Private pool used only by GetValue and Free; it is built lazily on the first GetValue,
        /// so calling Free before that throws.
        /// </summary>
        private IAppCache __BeanCache;

        internal IAppCache BeanCache
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return __BeanCache;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                __BeanCache = value;
            }
        }

        /// <summary>
        /// Returns a freed instance from the private pool if there is one, else creates one; either
        /// way the instance counts as in use until Free gets it. Example: GetValue gives A,
        /// Free(A), and the next GetValue returns A again instead of creating B.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public object GetValue()
        {
            if(__BeanCache == null)
            {
                __BeanCache = new BaseAppServiceCache()
                {
                    AppParent = __AppParent
                };
            }
            object result = __BeanCache.Get();
            if(result == null)
            {
                result = Create();
                // Registers the new instance as in use so that Free can later put it back in the
                // pool.
                __BeanCache.Add(result);
            }
            return result;
        }

        /// <summary>
        /// A null result gives default(T); a non-null instance that is not a T throws
        /// InvalidCastException.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public T GetValue<T>()
        {
            object o = GetValue();
            if (o != null)
            {
                return (T)o;
            }
            return default(T);
        }

        /// <summary>
        /// Same reuse-or-create logic as GetValue, but the pool is the one the cache manager keeps
        /// under FactoryId, shared by every bean reaching that manager with the same factory id,
        /// and new instances go through IAppCacheBeanInjector.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public object GetValueFromCache()
        {
            object obj = null;
            IAppCacheManager appCacheManager = (this.__AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager);
            if(appCacheManager != null)
            {
                IAppCache cacheBean = appCacheManager.GetCache(this.__Factory.FactoryId);
                // The first request for this factory creates the cache and registers it, so later
                // calls and FreeFromCache find the same one.
                if(cacheBean == null)
                {
                    cacheBean = new BaseAppServiceCache()
                    {
                        AppParent = __AppParent
                    };
                    appCacheManager.AddCache(cacheBean, this.__Factory.FactoryId);
                }
                obj = cacheBean.Get();
                if(obj == null)
                {
                    obj = CreateFromCache();
                    cacheBean.Add(obj);
                }
            }
            else
            {
                // Without a cache manager on AppParent there is no fallback pool.
                throw new NullReferenceException("无法获取缓存管理器");
            }
            return obj;
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public T GetValueFromCache<T>()
        {
            object o = GetValueFromCache();
            if (o != null)
            {
                return (T)o;
            }
            return default(T);
        }

        /// <summary>
        /// Pools per scope id: param selects a cache manager from the scope manager, and inside it
        /// the cache for FactoryId; both are created and registered on first use, so two different
        /// scope ids never share instances.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public object GetValueFromScope(string param)
        {
            object obj = null;
            IAppScopeManager appScopeManager = (this.__AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager);
            if(appScopeManager != null)
            {
                IAppCacheManager cacheManager = appScopeManager.GetScope(param);
                if(cacheManager == null)
                {
                    cacheManager = new BaseAppCacheManager();
                    appScopeManager.AddScope(cacheManager, param);
                }
                IAppCache cacheBean = cacheManager.GetCache(this.__Factory.FactoryId);
                if(cacheBean == null)
                {
                    cacheBean = new BaseAppServiceCache()
                    {
                        AppParent = __AppParent
                    };
                    cacheManager.AddCache(cacheBean, this.__Factory.FactoryId);
                }
                obj = cacheBean.Get();
                if(obj == null)
                {
                    // The scope id goes to IAppScopeBeanInjector.InjectFromScope together with the
                    // new instance.
                    obj = CreateFromScope(param);
                    cacheBean.Add(obj);
                }
            }
            else
            {
                throw new NullReferenceException("无法获取作用域管理器");
            }
            return obj;
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public T GetValueFromScope<T>(string param)
        {
            object o = GetValueFromScope(param);
            if (o != null)
            {
                return (T)o;
            }
            return default(T);
        }

        /// <summary>
        /// Returns an instance taken by GetValue to the private pool; the cache ignores objects it
        /// does not list as in use.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public void Free(object param)
        {
            if(__BeanCache != null)
            {
                __BeanCache.Free(param);
            }
            else
            {
                throw new NullReferenceException("无法获取对象缓存：["+ this.__Factory.ToString()+"]");
            }
        }

        /// <summary>
        /// Unlike GetValueFromCache this never creates anything: a missing manager or a missing
        /// cache for FactoryId throws NullReferenceException.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public void FreeFromCache(object param)
        {
            IAppCacheManager appCacheManager = (this.__AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager);
            if(appCacheManager != null)
            {
                IAppCache cacheBean = appCacheManager.GetCache(this.__Factory.FactoryId);
                if(cacheBean != null)
                {
                    cacheBean.Free(param);
                }
                else
                {
                    throw new NullReferenceException("无法获取对象缓存：[" + this.__Factory.ToString() + "]");
                }
            }
            else
            {
                throw new NullReferenceException("无法获取缓存管理器");
            }
        }

        /// <summary>
        /// scopeId must match the param given to GetValueFromScope; an unknown scope, or a scope
        /// without this factory's cache, throws instead of being created.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public void FreeFromScope(object param, string scopeId)
        {
            IAppScopeManager appScopeManager = (this.__AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager);
            if(appScopeManager != null)
            {
                IAppCacheManager cacheManager = appScopeManager.GetScope(scopeId);
                if(cacheManager != null)
                {
                    IAppCache appCache = cacheManager.GetCache(this.__Factory.FactoryId);
                    if(appCache != null)
                    {
                        appCache.Free(param);
                    }
                    else
                    {
                        throw new NullReferenceException("无法获取缓存：[" + this.__Factory.FactoryId + "] Scope: [" + scopeId + "]");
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
        /// Disposes only the private pool, which disposes or releases its own instances; shared and
        /// scoped caches belong to their managers and are left alone. All fields are cleared, so
        /// the bean must not be used afterwards.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public void Dispose()
        {
            if(__BeanCache != null)
            {
                __BeanCache.Dispose();
                __BeanCache = null;
            }
            __Factory = null;
            __AppParent = null;
        }

        [System.Diagnostics.DebuggerStepThrough()]
        public override string ToString()
        {
            return __Factory.ToString();
        }

        /// <summary>
        /// Returns null when the factory has no BeanType. The injector is optional: without an
        /// IAppBeanInjector on AppParent the instance comes back uninjected.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private object Create()
        {
            if (this.__Factory.BeanType != null)
            {
                // BeanType needs a public parameterless constructor, otherwise CreateInstance
                // throws.
                object obj = Activator.CreateInstance(this.__Factory.BeanType);
                IAppBeanInjector appBeanInjector = (this.__AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector);
                if (appBeanInjector != null)
                {
                    appBeanInjector.Inject(obj);
                }
                return obj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same as Create, but injection goes through IAppCacheBeanInjector.InjectFromCache.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private object CreateFromCache()
        {
            if (this.__Factory.BeanType != null)
            {
                object obj = Activator.CreateInstance(this.__Factory.BeanType);
                IAppCacheBeanInjector appBeanInjector = (this.__AppParent.GetObjectByName(typeof(IAppCacheBeanInjector).FullName) as IAppCacheBeanInjector);
                if (appBeanInjector != null)
                {
                    appBeanInjector.InjectFromCache(obj);
                }
                return obj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same as Create, but injection goes through IAppScopeBeanInjector.InjectFromScope with
        /// the scope id.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private object CreateFromScope(string scopeId)
        {
            if (this.__Factory.BeanType != null)
            {
                object obj = Activator.CreateInstance(this.__Factory.BeanType);
                IAppScopeBeanInjector appBeanInjector = (this.__AppParent.GetObjectByName(typeof(IAppScopeBeanInjector).FullName) as IAppScopeBeanInjector);
                if (appBeanInjector != null)
                {
                    appBeanInjector.InjectFromScope(obj, scopeId);
                }
                return obj;
            }
            else
            {
                return null;
            }
        }
    }
}
