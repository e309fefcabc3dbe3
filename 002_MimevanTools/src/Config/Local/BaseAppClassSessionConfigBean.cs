/*
 * Supplies instances of the factory's bean type from three separate stores. GetValue uses a
 * private cache owned by this bean. GetValueFromCache uses a cache kept under FactoryId by the
 * parent container's cache manager. GetValueFromScope uses a cache kept under FactoryId inside the
 * cache manager for a given scope id. Each getter finds the cache it needs, or creates and
 * registers it, and asks the cache for a value; when the cache returns null, the getter builds an
 * instance with the matching creator and adds it. Each Free method returns an object to the store
 * its matching getter used and throws when that store is missing.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 类会话配置Bean
    /// </summary>
    class BaseAppClassSessionConfigBean : IAppPoolBean
    {
        private IAppReptile __AppParent;
        /// <summary>
        /// 父级容器
        /// </summary>
        public IAppReptile AppParent
        {
            get => __AppParent;
            set => __AppParent = value;
        }
        private IAppClassConfigBeanFactory __Factory;
        /// <summary>
        /// 工厂
        /// </summary>
        internal IAppClassConfigBeanFactory Factory
        {
            get => __Factory;
            set => __Factory = value;
        }
        /// <summary>
        /// Can be set from inside the assembly; otherwise it is created on the first GetValue, with
        /// the same parent container as this bean.
        /// </summary>
        private IAppCache __BeanCache;
        /// <summary>
        /// Bean缓存
        /// </summary>
        internal IAppCache BeanCache
        {
            get => __BeanCache;
            set => __BeanCache = value;
        }
        /// <summary>
        /// 获取Bean对象
        /// </summary>
        /// <returns>Bean对象</returns>
        public object GetValue()
        {
            if (__BeanCache == null)
                __BeanCache = new BaseAppClassConfigCache
                {
                    AppParent = __AppParent,
                };
            // The cache decides what Get returns. A null answer makes this bean create a new
            // instance and add it to the cache.
            object value = __BeanCache.Get();
            if (value == null)
            {
                value = Create();
                // When Create returns null because no BeanType is set, that null is added to the
                // cache and returned.
                __BeanCache.Add(value);
            }
            return value;
        }
        /// <summary>
        /// 获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <returns>Bean对象</returns>
        public T GetValue<T>()
        {
            object value = GetValue();
            if (value != null)
            {
                return (T)value;
            }
            return default(T);
        }
        /// <summary>
        /// 从缓存获取Bean对象
        /// </summary>
        /// <returns>Bean对象</returns>
        public object GetValueFromCache()
        {
            object value = null;
            // The cache manager is found in the parent container by its interface's full type
            // name. If it is missing, the call throws below and does not fall back to the private
            // cache.
            IAppCacheManager appCacheManager = AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (appCacheManager != null)
            {
                // Caches are keyed by FactoryId, so beans whose factories share a FactoryId and
                // whose parents share a cache manager use the same cache here.
                IAppCache appCache = appCacheManager.GetCache(__Factory.FactoryId);
                if (appCache == null)
                {
                    appCache = new BaseAppClassConfigCache
                    {
                        AppParent = __AppParent
                    };
                    // The cache is registered before it is filled, so later callers and
                    // FreeFromCache find it under the same id.
                    appCacheManager.AddCache(appCache, __Factory.FactoryId);
                }
                value = appCache.Get();
                if (value == null)
                {
                    // Instances on the cache path are filled by IAppCacheBeanInjector instead of
                    // IAppBeanInjector.
                    value = CreateFromCache();
                    appCache.Add(value);
                }
            }
            else
                throw new NullReferenceException("无法获取缓存管理器");
            return value;
        }
        /// <summary>
        /// 从缓存获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <returns>Bean对象</returns>
        public T GetValueFromCache<T>()
        {
            object value = GetValueFromCache();
            if (value != null)
            {
                return (T)value;
            }
            return default(T);
        }
        /// <summary>
        /// 从作用域获取Bean对象
        /// </summary>
        /// <param name="param">作用域ID</param>
        /// <returns>Bean对象</returns>
        public object GetValueFromScope(string param)
        {
            object value = null;
            // No scope manager in the parent container ends in the NullReferenceException below.
            IAppScopeManager appScopeManager = AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (appScopeManager != null)
            {
                // Each scope id gets its own cache manager, created on first use. For example,
                // scope ids "a" and "b" get two managers and therefore two separate instances of
                // this bean.
                IAppCacheManager appCacheManager = appScopeManager.GetScope(param);
                if (appCacheManager == null)
                {
                    appCacheManager = new BaseAppCacheManager();
                    appScopeManager.AddScope(appCacheManager, param);
                }
                IAppCache appCache = appCacheManager.GetCache(__Factory.FactoryId);
                if (appCache == null)
                {
                    appCache = new BaseAppClassConfigCache
                    {
                        AppParent = __AppParent
                    };
                    appCacheManager.AddCache(appCache, __Factory.FactoryId);
                }
                value = appCache.Get();
                if (value == null)
                {
                    // The scope id is passed to the creator, which forwards it to the scope
                    // injector.
                    value = CreateFromScope(param);
                    appCache.Add(value);
                }
            }
            else
                throw new NullReferenceException("无法获取作用域管理器");
            return value;
        }
        /// <summary>
        /// 从作用域获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <param name="param">作用域ID</param>
        /// <returns>Bean对象</returns>
        public T GetValueFromScope<T>(string param)
        {
            object value = GetValueFromScope(param);
            if (value != null)
            {
                return (T)value;
            }
            return default(T);
        }
        /// <summary>
        /// 释放Bean对象
        /// </summary>
        /// <param name="param">Bean对象</param>
        public void Free(object param)
        {
            // This reaches only the private cache, so it throws if GetValue has never run and
            // BeanCache was never set.
            if (__BeanCache != null)
                __BeanCache.Free(param);
            else
                throw new NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
        }
        /// <summary>
        /// 从缓存释放Bean对象
        /// </summary>
        /// <param name="param">Bean对象</param>
        public void FreeFromCache(object param)
        {
            IAppCacheManager appCacheManager = AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (appCacheManager != null)
            {
                // Unlike the getter, this never creates a cache, so it throws if no cache is
                // registered under this FactoryId.
                IAppCache appCache = appCacheManager.GetCache(__Factory.FactoryId);
                if (appCache != null)
                {
                    appCache.Free(param);
                }
                else
                    throw new NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
            }
            else
                throw new NullReferenceException("无法获取缓存管理器");
        }
        /// <summary>
        /// 从作用域释放Bean对象
        /// </summary>
        /// <param name="param">Bean对象</param>
        /// <param name="scopeId">作用域ID</param>
        public void FreeFromScope(object param, string scopeId)
        {
            IAppScopeManager appScopeManager = AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (appScopeManager != null)
            {
                // Both the scope's cache manager and its cache must already exist, because none is
                // created here; each missing level throws with its own message.
                IAppCacheManager appCacheManager = appScopeManager.GetScope(scopeId);
                if (appCacheManager != null)
                {
                    IAppCache appCache = appCacheManager.GetCache(__Factory.FactoryId);
                    if (appCache != null)
                    {
                        appCache.Free(param);
                    }
                    else
                        throw new NullReferenceException("无法获取缓存：[" + __Factory.FactoryId + "] Scope: [" + scopeId + "]");
                }
                else
                    throw new NullReferenceException("无法获取缓存管理器：Scope: [" + scopeId + "]");
            }
            else
                throw new NullReferenceException("无法获取作用域管理器");
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Only the private cache is disposed; caches held by the cache manager and by scopes
            // stay with their managers.
            if (__BeanCache != null)
            {
                __BeanCache.Dispose();
                __BeanCache = null;
            }
            // After this, ToString and every getter that reads the factory or parent will throw
            // NullReferenceException.
            this.__Factory = null;
            this.__AppParent = null;
        }
        /// <summary>
        /// 字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            return __Factory.ToString();
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <returns>实例</returns>
        private object Create()
        {
            // All three creators use the same order: construct, inject, then initialize. They
            // differ only in which injector they look up and how they call it.
            if (__Factory.BeanType != null)
            {
                object obj = Activator.CreateInstance(__Factory.BeanType);
                IAppBeanInjector c = AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                c?.Inject(obj);
                IAppInitializable i = obj as IAppInitializable;
                i?.Initialization();
                return obj;
            }
            return null;
        }
        /// <summary>
        /// 从缓存创建
        /// </summary>
        /// <returns>实例</returns>
        private object CreateFromCache()
        {
            if (__Factory.BeanType != null)
            {
                // The new instance gets no entry of its own here; the calling getter adds it to
                // the shared cache.
                object obj = Activator.CreateInstance(__Factory.BeanType);
                IAppCacheBeanInjector c = AppParent.GetObjectByName(typeof(IAppCacheBeanInjector).FullName) as IAppCacheBeanInjector;
                c?.InjectFromCache(obj);
                IAppInitializable i = obj as IAppInitializable;
                i?.Initialization();
                return obj;
            }
            return null;
        }
        /// <summary>
        /// 从作用域创建
        /// </summary>
        /// <param name="scopeId">作用域ID</param>
        /// <returns>实例</returns>
        private object CreateFromScope(string scopeId)
        {
            if (__Factory.BeanType != null)
            {
                object obj = Activator.CreateInstance(__Factory.BeanType);
                // Unlike the other creators, this one calls the injector with the scope id as well
                // as the object.
                IAppScopeBeanInjector c = AppParent.GetObjectByName(typeof(IAppScopeBeanInjector).FullName) as IAppScopeBeanInjector;
                c?.InjectFromScope(obj, scopeId);
                IAppInitializable i = obj as IAppInitializable;
                i?.Initialization();
                return obj;
            }
            return null;
        }
    }
}
