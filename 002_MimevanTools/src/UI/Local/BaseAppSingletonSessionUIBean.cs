/*
 * Supplies instances of one UI bean type under three lifetimes: a private cache held in this
 * object, a cache under the parent's cache manager keyed by factory id, and a cache in a per-scope
 * cache manager. On a miss each path builds an instance by reflection and lets the injector for
 * that path fill it. It then calls Initialization if the instance implements IAppInitializable,
 * and adds it to the cache. BaseAppUIBeanFactory returns this class for singleton beans with
 * Session scope. The Free methods hand instances back to the same caches, and Dispose releases
 * only the private cache.
 */
#pragma warning disable
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.UI.Local
{
    internal class BaseAppSingletonSessionUIBean : IAppPoolBean
    {

        private IAppReptile __AppParent;
        private IAppUIBeanFactory __Factory;
        /// <summary>
        /// Used only by GetValue and Free; it stays null until the first GetValue call creates it.
        /// </summary>
        private IAppCache __BeanCache;
        /// <summary>
        /// 父节点
        /// </summary>
        public IAppReptile AppParent
        {
            set
            {
                __AppParent = value;
            }
            get
            {
                return __AppParent;
            }
        }
        /// <summary>
        /// 工厂信息
        /// </summary>
        internal IAppUIBeanFactory Factory
        {
            set
            {
                __Factory = value;
            }
            get { return __Factory; }
        }
        /// <summary>
        /// 缓存
        /// </summary>
        internal IAppCache BeanCache
        {
            set
            {
                __BeanCache = value;
            }
            get { return __BeanCache; }
        }
        /// <summary>
        /// 获取当前对象实例，由本类维护单例
        /// </summary>
        /// <returns></returns>
        public object GetValue()
        {
            // Lazy creation, so Free throws until GetValue has run at least once.
            if (__BeanCache == null)
            {
                __BeanCache = new BaseAppUICache();
            }

            // A null from the cache triggers a build and add, so later calls get whatever the
            // cache returns instead of a new instance.
            object result = __BeanCache.Get();
            if (result == null)
            {
                result = Create();
                __BeanCache.Add(result);
            }
            return result;
        }

        public T GetValue<T>()
        {
            object result = GetValue();
            if (result != null)
            {
                // A non-null instance that is not a T throws InvalidCastException, and a null
                // instance gives default(T).
                return (T)result;
            }
            return default(T);
        }

        public object GetValueFromCache()
        {
            object result = null;
            // If no object is registered under that name, or it is not a cache manager, the else
            // branch throws.
            IAppCacheManager _CacheManager = __AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (_CacheManager != null)
            {
                // The cache is keyed by FactoryId inside the shared manager and is created and
                // registered the first time it is missing.
                IAppCache _Cache = _CacheManager.GetCache(__Factory.FactoryId);
                if (_Cache == null)
                {
                    _Cache = new BaseAppUICache();
                    _CacheManager.AddCache(_Cache, __Factory.FactoryId);
                }
                result = _Cache.Get();
                if (result == null)
                {
                    result = CreateFromCache();
                    _Cache.Add(result);
                }

            }
            else
            {
                throw new System.NullReferenceException("无法获取缓存管理器");
            }
            return result;
        }

        public T GetValueFromCache<T>()
        {
            object result = GetValueFromCache();
            if (result != null)
            {
                return (T)result;
            }
            return default(T);
        }

        public object GetValueFromScope(string param)
        {
            object result = null;
            IAppScopeManager _ScopeManager = __AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (_ScopeManager != null)
            {
                // Each scope id has its own cache manager, created on first use. For example,
                // scopes "a" and "b" each build their own instance on their first request.
                IAppCacheManager _CacheManager = _ScopeManager.GetScope(param);
                if (_CacheManager == null)
                {
                    _CacheManager = new BaseAppCacheManager();
                    _ScopeManager.AddScope(_CacheManager, param);
                }
                IAppCache _Cache = _CacheManager.GetCache(__Factory.FactoryId);
                if (_Cache == null)
                {
                    _Cache = new BaseAppUICache();
                    _CacheManager.AddCache(_Cache, __Factory.FactoryId);
                }
                result = _Cache.Get();
                if (result == null)
                {
                    // The scope id is passed on so that injection resolves dependencies within the
                    // same scope.
                    result = CreateFromScope(param);
                    _Cache.Add(result);
                }
            }
            else
            {
                throw new System.NullReferenceException("无法获取作用域管理器");
            }
            return result;
        }

        public T GetValueFromScope<T>(string param)
        {
            object result = GetValueFromScope(param);
            if (result != null)
            {
                return (T)result;
            }
            return default(T);
        }

        public void Free(object param)
        {
            // Works only after GetValue has created the private cache; otherwise it throws with
            // the bean type's name.
            if (__BeanCache != null)
            {
                __BeanCache.Free(param);
            }
            else
            {
                throw new System.NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
            }
        }

        public void FreeFromCache(object param)
        {
            IAppCacheManager _CacheManager = __AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (_CacheManager != null)
            {
                // Freeing never creates a missing cache and throws instead.
                IAppCache _Cache = _CacheManager.GetCache(__Factory.FactoryId);
                if (_Cache != null)
                {
                    _Cache.Free(param);
                }
                else
                {
                    throw new System.NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
                }
            }
            else
            {
                throw new System.NullReferenceException("无法获取缓存管理器");
            }
        }

        public void FreeFromScope(object param, string scopeId)
        {
            IAppScopeManager _ScopeManager = __AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (_ScopeManager != null)
            {
                // A missing scope or a missing cache both throw here rather than being created.
                IAppCacheManager _CacheManager = _ScopeManager.GetScope(scopeId);
                if (_CacheManager != null)
                {
                    IAppCache _Cache = _CacheManager.GetCache(__Factory.FactoryId);
                    if (_Cache != null)
                    {
                        _Cache.Free(param);
                    }
                    else
                    {
                        throw new System.NullReferenceException("无法获取缓存：[" + __Factory.FactoryId + "] Scope: [" + scopeId + "]");
                    }
                }
                else
                {
                    throw new System.NullReferenceException("无法获取缓存管理器：Scope: [" + scopeId + "]");
                }
            }
            else
            {
                throw new System.NullReferenceException("无法获取作用域管理器");
            }
        }

        public void Dispose()
        {
            if (__BeanCache != null)
            {
                // Only the private cache is disposed; caches in the shared managers are left as
                // they are.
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
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        private object Create()
        {
            if (__Factory.BeanType != null)
            {
                // Activator.CreateInstance needs a public parameterless constructor on the bean
                // type.
                object result = System.Activator.CreateInstance(__Factory.BeanType);
                // The injector is optional: without one the instance is returned uninjected but
                // still initialized.
                IAppBeanInjector _BeanInjector = __AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                if (_BeanInjector != null)
                {
                    _BeanInjector.Inject(result);
                }

                // Runs after injection, so injected members are already set when Initialization is
                // called.
                if (result is IAppInitializable)
                {
                    IAppInitializable _Initializable = result as IAppInitializable;
                    _Initializable.Initialization();
                }
                return result;
            }
            // A null result here is cached by GetValue and turned into default(T) by GetValue<T>.
            return null;
        }

        private object CreateFromCache()
        {
            if (__Factory.BeanType != null)
            {
                object result = System.Activator.CreateInstance(__Factory.BeanType);
                // Uses the cache-path injector, so the instance's dependencies come from the cache
                // manager too.
                IAppCacheBeanInjector _BeanInjector = __AppParent.GetObjectByName(typeof(IAppCacheBeanInjector).FullName) as IAppCacheBeanInjector;
                if (_BeanInjector != null)
                {
                    _BeanInjector.InjectFromCache(result);
                }
                
                if (result is IAppInitializable)
                {
                    IAppInitializable _Initializable = result as IAppInitializable;
                    _Initializable.Initialization();
                }
                return result;
            }
            return null;
        }

        private object CreateFromScope(string scopeId)
        {
            if (__Factory.BeanType != null)
            {
                object result = System.Activator.CreateInstance(__Factory.BeanType);
                // Uses the scope-path injector with the same scope id as the instance.
                IAppScopeBeanInjector _BeanInjector = __AppParent.GetObjectByName(typeof(IAppScopeBeanInjector).FullName) as IAppScopeBeanInjector;
                if (_BeanInjector != null)
                {
                    _BeanInjector.InjectFromScope(result, scopeId);
                }
                
                if (result is IAppInitializable)
                {
                    IAppInitializable _Initializable = result as IAppInitializable;
                    _Initializable.Initialization();
                }
                return result;
            }
            return null;
        }
    }
}
