/*
 * Hands out one instance of a factory-described class per cache, creating it when the cache has
 * none and storing it there. There are three lookup paths. GetValue keeps a cache in this object.
 * GetValueFromCache keeps one in the container's IAppCacheManager under the factory id.
 * GetValueFromScope keeps one per scope id in a cache manager taken from the container's
 * IAppScopeManager. Each path builds the instance with the matching injector (plain, cache or
 * scope) before running the factory's initialization step. The Free methods hand an object back to
 * the cache of the same path.
 */
using System;
using System.Diagnostics;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 基础应用程序单例会话类Bean
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseAppSingletonSessionClassBean : IAppPoolBean
    {
        /// <summary>
        /// <para>应用程序父级Bean</para>
        /// <para>父级Bean反射接口</para>
        /// </summary>
        private IAppReptile __AppParent;

        /// <summary>
        /// 应用程序父级Bean
        /// </summary>
        public IAppReptile AppParent
        {
            get
            {
                return __AppParent;
            }
            set
            {
                __AppParent = value;
            }
        }

        /// <summary>
        /// <para>应用程序类Bean工厂</para>
        /// <para>应用程序Bean制造厂</para>
        /// </summary>
        private IAppClassBeanFactory __Factory;

        /// <summary>
        /// 应用程序类Bean工厂
        /// </summary>
        internal IAppClassBeanFactory Factory
        {
            // Supplies BeanType, FactoryId and the initialization settings, all read at creation
            // time.
            get
            {
                return __Factory;
            }
            set
            {
                __Factory = value;
            }
        }

        /// <summary>
        /// 应用程序缓存管理器
        /// </summary>
        private IAppCache __BeanCache;
        /// <summary>
        /// 应用程序缓存管理器
        /// </summary>
        internal IAppCache BeanCache
        {
            // Created lazily by GetValue. Only the plain path, Free and Dispose use it.
            get
            {
                return __BeanCache;
            }
            set
            {
                __BeanCache = value;
            }
        }

        #region GetBean
        /// <summary>
        /// 获取对象
        /// </summary>
        /// <returns>对象</returns>
        public object GetValue()
        {
            // The local cache is built on first use from the current AppParent and Factory, so
            // both must be set before the first GetValue.
            if(__BeanCache == null)
            {
                __BeanCache = new BaseAppSingletonCache()
                {
                    AppParent = __AppParent,
                    Factory = __Factory
                };
            }
            
            // Create runs only when the cache yields null, and its result is then passed to the
            // cache with Add. That first call therefore creates, injects, initializes and stores
            // the instance.
            object result = __BeanCache.Get();
            if(result == null)
            {
                result = Create();
                __BeanCache.Add(result);
            }
            return result;
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <typeparam name="T">对象的类</typeparam>
        /// <returns>对象</returns>
        public T GetValue<T>()
        {
            // A null result becomes default(T). Otherwise a direct cast is used, which throws
            // InvalidCastException when the instance is not a T.
            object result = GetValue();
            if (result != null)
            {
                return (T)result;
            }
            else
            {
                return default(T);
            }
        }
        #endregion

        #region GetCacheBean
        /// <summary>
        /// 从顶级父层获取对象
        /// </summary>
        /// <returns>对象</returns>
        public object GetValueFromCache()
        {
            object result = null;
            // The cache manager is fetched from the container using the interface's full name as
            // the bean name. If it is absent or is not an IAppCacheManager, the method throws.
            IAppCacheManager rootAppCacheManager = __AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if(rootAppCacheManager != null)
            {
                // Caches are keyed by FactoryId inside the manager, so every bean with the same
                // factory id reaches the same cache.
                IAppCache appCache = rootAppCacheManager.GetCache(__Factory.FactoryId);
                if(appCache == null)
                {
                    // A missing cache is made and registered under FactoryId before use, so later
                    // calls look it up instead of building another.
                    appCache = new BaseAppSingletonCache()
                    {
                        AppParent = __AppParent,
                        Factory = __Factory
                    };
                    rootAppCacheManager.AddCache(appCache, __Factory.FactoryId);
                }
                result = appCache.Get();
                if (result == null)
                {
                    // Objects made on this path are injected with InjectFromCache, so their
                    // dependencies also come from the top-level cache.
                    result = CreateFromCache();
                    appCache.Add(result);
                }
            }
            else
            {
                throw new NullReferenceException("无法获取缓存管理器");
            }
            return result;
        }

        /// <summary>
        /// 从顶级父层获取对象
        /// </summary>
        /// <typeparam name="T">对象的类</typeparam>
        /// <returns>对象</returns>
        public T GetValueFromCache<T>()
        {
            // Null becomes default(T); any other result is cast directly to T.
            object result = GetValueFromCache();
            if (result != null)
            {
                return (T)result;
            }
            else
            {
                return default(T);
            }
        }
        #endregion

        #region GetScopeBean
        /// <summary>
        /// 从指定的作用域中获取对象
        /// </summary>
        /// <param name="param">作用域</param>
        /// <returns>对象</returns>
        public object GetValueFromScope(string param)
        {
            object result = null;
            // The scope manager is found by name like the cache manager. Here param is the scope
            // id, not an object.
            IAppScopeManager request = __AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (request != null)
            {
                // A scope id seen for the first time gets a new BaseAppCacheManager registered
                // under that id, and inside it one singleton cache per FactoryId. For example,
                // calls with scope ids s1 and s2 reach two different caches.
                IAppCacheManager appScopeCacheManager = request.GetScope(param);
                if (appScopeCacheManager == null)
                {
                    appScopeCacheManager = new BaseAppCacheManager();
                    request.AddScope(appScopeCacheManager, param);
                }
                IAppCache appCache = appScopeCacheManager.GetCache(__Factory.FactoryId);
                if (appCache == null)
                {
                    appCache = new BaseAppSingletonCache()
                    {
                        AppParent = __AppParent,
                        Factory = __Factory
                    };
                    appScopeCacheManager.AddCache(appCache, __Factory.FactoryId);
                }
                result = appCache.Get();
                if (result == null)
                {
                    // The scope id is passed on, so the new object's dependencies are injected
                    // from the same scope.
                    result = CreateFromScope(param);
                    appCache.Add(result);
                }
            }
            else
            {
                throw new NullReferenceException("无法获取作用域管理器");
            }
            return result;
        }

        /// <summary>
        /// 从指定的作用域中获取对象
        /// </summary>
        /// <typeparam name="T">对象的类</typeparam>
        /// <param name="param">作用域</param>
        /// <returns>对象</returns>
        public T GetValueFromScope<T>(string param)
        {
            object result = GetValueFromScope(param);
            if (result != null)
            {
                return (T)result;
            }
            else
            {
                return default(T);
            }
        }
        #endregion

        #region 释放
        /// <summary>
        /// 释放对象
        /// </summary>
        /// <param name="param">对象</param>
        public void Free(object param)
        {
            // Free works only on the local cache, which exists only after GetValue has run. Before
            // that, or after Dispose, it throws with the factory description.
            if (__BeanCache != null)
            {
                __BeanCache.Free(param);
            }
            else
            {
                throw new NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
            }
        }

        /// <summary>
        /// 从顶级父层释放对象
        /// </summary>
        /// <param name="param">对象</param>
        public void FreeFromCache(object param)
        {
            // Unlike GetValueFromCache, freeing never creates anything. A missing manager, or no
            // cache for this FactoryId, throws.
            IAppCacheManager appCacheManager = __AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (appCacheManager != null)
            {
                IAppCache appCache = appCacheManager.GetCache(__Factory.FactoryId);
                if (appCache != null)
                {
                    appCache.Free(param);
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
        /// 从作用域释放对象
        /// </summary>
        /// <param name="param">对象</param>
        /// <param name="scopeId">作用域编号</param>
        public void FreeFromScope(object param, string scopeId)
        {
            // Every level must already exist: the scope manager, the scope's cache manager and the
            // factory's cache. The exception message says which level was missing, including the
            // scope id where relevant.
            IAppScopeManager appScopeManager = __AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (appScopeManager != null)
            {
                IAppCacheManager appCacheManager = appScopeManager.GetScope(scopeId);
                if (appCacheManager != null)
                {
                    IAppCache appCache = appCacheManager.GetCache(__Factory.FactoryId);
                    if (appCache != null)
                    {
                        appCache.Free(param);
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
        #endregion

        #region 注销资源
        /// <summary>
        /// 注销资源
        /// </summary>
        public void Dispose()
        {
            // Only the local cache is disposed. Caches held by the container's cache and scope
            // managers are left to them.
            if(__BeanCache != null)
            {
                __BeanCache.Dispose();
                __BeanCache = null;
            }
            __Factory = null;
            __AppParent = null;
        }
        #endregion

        #region 信息
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <returns>Bean Name</returns>
        public override string ToString()
        {
            // Uses the factory's description, which needs Factory and, for a class factory, its
            // BeanType.
            return __Factory.ToString();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>对象</returns>
        private object Create()
        {
            // With no BeanType, no instance is made and null is returned.
            if (__Factory.BeanType != null)
            {
                //创建
                object result = Activator.CreateInstance(__Factory.BeanType);
                //获得注入器
                IAppBeanInjector appBeanInjector = __AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                //如果不为空则进行注入
                if (appBeanInjector != null)
                {
                    // Injection runs before initialization, so the initialization step can use
                    // injected members. Without an injector registered under the IAppBeanInjector
                    // full name, the object is used uninjected.
                    appBeanInjector.Inject(result);
                }
                //初始化
                if (__Factory.IsInitializable)
                {
                    //如果方法为空,则采取接口
                    if (__Factory.InitializationMethod == null)
                    {
                        // With IsInitializable set and no InitializationMethod, the new object is
                        // expected to implement IAppInitializable.
                        IAppInitializable appInitializable = result as IAppInitializable;
                        appInitializable.Initialization();
                    }
                    //方法不为空,则采取方法
                    else
                    {
                        // The configured method is invoked on the new object with no arguments.
                        __Factory.InitializationMethod.Invoke(result, null);
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// 从顶级父层创建对象
        /// </summary>
        /// <returns>对象</returns>
        private object CreateFromCache()
        {
            // Same steps as Create; only the injector lookup (IAppCacheBeanInjector) and its
            // InjectFromCache call differ.
            if (__Factory.BeanType != null)
            {
                //创建
                object result = Activator.CreateInstance(__Factory.BeanType);
                //获得注入器
                IAppCacheBeanInjector appBeanInjector = __AppParent.GetObjectByName(typeof(IAppCacheBeanInjector).FullName) as IAppCacheBeanInjector;
                //如果不为空则进行注入
                if (appBeanInjector != null)
                {
                    appBeanInjector.InjectFromCache(result);
                }
                //初始化
                if (__Factory.IsInitializable)
                {
                    //如果方法为空,则采取接口
                    if (__Factory.InitializationMethod == null)
                    {
                        IAppInitializable appInitializable = result as IAppInitializable;
                        appInitializable.Initialization();
                    }
                    //方法不为空,则采取方法
                    else
                    {
                        __Factory.InitializationMethod.Invoke(result, null);
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// 从作用域创建对象
        /// </summary>
        /// <param name="scopeId">作用域编号</param>
        /// <returns>对象</returns>
        private object CreateFromScope(string scopeId)
        {
            // Same steps as Create, but the object is injected by IAppScopeBeanInjector with the
            // given scope id.
            if (__Factory.BeanType != null)
            {
                //创建
                object result = Activator.CreateInstance(__Factory.BeanType);
                //获得注入器
                IAppScopeBeanInjector appBeanInjector = __AppParent.GetObjectByName(typeof(IAppScopeBeanInjector).FullName) as IAppScopeBeanInjector;
                //如果不为空则进行注入
                if (appBeanInjector != null)
                {
                    appBeanInjector.InjectFromScope(result, scopeId);
                }
                //初始化
                if (__Factory.IsInitializable)
                {
                    //如果方法为空,则采取接口
                    if (__Factory.InitializationMethod == null)
                    {
                        IAppInitializable appInitializable = result as IAppInitializable;
                        appInitializable.Initialization();
                    }
                    //方法不为空,则采取方法
                    else
                    {
                        __Factory.InitializationMethod.Invoke(result, null);
                    }
                }
                return result;
            }
            return null;
        }
        #endregion
    }
}
