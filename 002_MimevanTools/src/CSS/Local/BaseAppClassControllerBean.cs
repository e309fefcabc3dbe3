/*
 * Holds one controller type and hands out instances of it through three lookup paths, each lazily
 * creating and storing a single object. The first path uses a cache owned by this bean. The second
 * uses a cache kept under the factory id in the parent's cache manager, and the third a cache
 * under the factory id inside a named scope of the parent's scope manager. Services are found by
 * asking AppParent for an object named by an interface's full type name, so AppParent and Factory
 * must be set before any GetValue or Free call. Dispose releases only the bean's own cache.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// ClassController对象容器
    /// </summary>
    internal class BaseAppClassControllerBean : IAppPoolBean, IAppScopeBean, IAppCacheBean, IAppBean, IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        /// <summary>
        /// 控制器
        /// </summary>
        public IAppReptile AppParent { get; set; }


        /// <summary>
        /// 控制器工厂
        /// </summary>
        internal IAppClassControllerBeanFactory Factory { get; set; }

        /// <summary>
        /// 缓存容器
        /// </summary>
        public IAppCache BeanCache { get; set; }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <returns></returns>
        public object GetValue()
        {
            // The private cache is made on first use and copies AppParent as it is at that moment;
            // a parent assigned later is not passed on to it.
            if (BeanCache == null)
            {
                BeanCache = new BaseAppClassControllerCache() { AppParent = AppParent };
            }
            var obj = BeanCache.Get();
            // When ControllerType is null, Create returns null and Add stores null without
            // throwing, so the slot stays empty and the next call tries to create again.
            if (obj == null)
            {
                obj = this.Create();
                BeanCache.Add(obj);
            }
            return obj;
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetValue<T>()
        {
            var value = this.GetValue();
            // Without this check, unboxing null into a value-type T would throw; here it returns
            // default(T) instead, for example 0 for int. A non-null value of an unrelated type
            // still throws InvalidCastException.
            if (value != null)
            {
                return (T)value;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// 从缓存中获取值
        /// </summary>
        /// <returns></returns>
        public object GetValueFromCache()
        {
            object obj = null;
            // The cache is looked up under Factory.FactoryId, so beans built from factories with
            // the same id read the same manager entry; the first caller to find none registers a
            // new single-slot cache there.
            var cacheMng = AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (cacheMng != null)
            {
                var cache = cacheMng.GetCache(Factory.FactoryId);
                if (cache == null)
                {
                    cache = new BaseAppClassControllerCache() { AppParent = AppParent };
                    cacheMng.AddCache(cache, Factory.FactoryId);
                }
                obj = cache.Get();
                if (obj == null)
                {
                    // Unlike GetValue, creation on this path runs the cache injector rather than
                    // the plain bean injector.
                    obj = CreateFromCache();
                    cache.Add(obj);
                }
            }
            else
            {
                throw new NullReferenceException("无法获取缓存管理器");
            }
            return obj;
        }

        /// <summary>
        /// 从缓存中获取值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetValueFromCache<T>()
        {
            var value = this.GetValueFromCache();
            if (value != null)
            {
                return (T)value;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// 从作用域中获取值
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public object GetValueFromScope(string param)
        {
            object obj = null;
            // Two levels are created on demand: a BaseAppCacheManager registered as the scope
            // under the given name, then inside it a single-slot cache under the factory id. A
            // repeated call with the same name goes back to that scope's cache, while a different
            // name builds its own instance.
            var scopeMng = AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (scopeMng != null)
            {
                var scope = scopeMng.GetScope(param);
                if (scope == null)
                {
                    scope = new BaseAppCacheManager();
                    scopeMng.AddScope(scope, param);
                }
                var cache = scope.GetCache(Factory.FactoryId);
                if (cache == null)
                {
                    cache = new BaseAppClassControllerCache() { AppParent = AppParent };
                    scope.AddCache(cache, Factory.FactoryId);
                }
                obj = cache.Get();
                if (obj == null)
                {
                    // The scope name is handed to the scope injector together with the new object.
                    obj = CreateFromScope(param);
                    cache.Add(obj);
                }
            }
            else
            {
                throw new NullReferenceException("无法获取作用域管理器");
            }
            return obj;
        }

        /// <summary>
        /// 从作用域中获取值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="param"></param>
        /// <returns></returns>
        public T GetValueFromScope<T>(string param)
        {
            var value = this.GetValueFromScope(param);
            if (value != null)
            {
                return (T)value;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        /// <param name="param"></param>
        public void Free(object param)
        {
            // Unlike GetValue, Free never creates the private cache, so calling it before any
            // GetValue throws.
            if (BeanCache != null)
            {
                BeanCache.Free(param);
            }
            else
            {
                throw new NullReferenceException("无法获取对象缓存：[" + Factory.ToString() + "]");
            }
        }

        /// <summary>
        /// 从缓存中释放
        /// </summary>
        /// <param name="param"></param>
        public void FreeFromCache(object param)
        {
            // Neither level is created here: a missing cache manager or a missing cache for this
            // factory id each throws NullReferenceException.
            var cacheMng = AppParent.GetObjectByName(typeof(IAppCacheManager).FullName) as IAppCacheManager;
            if (cacheMng != null)
            {
                var cache = cacheMng.GetCache(Factory.FactoryId);
                if (cache != null)
                {
                    cache.Free(param);
                }
                else
                {
                    throw new NullReferenceException("无法获取对象缓存：[" + Factory.ToString() + "]");
                }
            }
            else
            {
                throw new NullReferenceException("无法获取缓存管理器");
            }
        }

        /// <summary>
        /// 从指定的作用域中释放
        /// </summary>
        /// <param name="param"></param>
        /// <param name="scopeId"></param>
        public void FreeFromScope(object param, string scopeId)
        {
            // The scope manager, the named scope and the factory cache must all already exist;
            // each missing level throws with a message naming that level.
            var scopeMng = AppParent.GetObjectByName(typeof(IAppScopeManager).FullName) as IAppScopeManager;
            if (scopeMng != null)
            {
                var scope = scopeMng.GetScope(scopeId);
                if (scope != null)
                {
                    var cache = scope.GetCache(this.Factory.FactoryId);
                    if (cache != null)
                    {
                        cache.Free(param);
                    }
                    else
                    {
                        throw new NullReferenceException("无法获取缓存：[" + this.Factory.FactoryId + "] Scope: [" + scopeId + "]");
                    }
                }
                else
                {
                    throw new NullReferenceException("无法获取缓存管理器：" + "Scope: [" + scopeId + "]");
                }
            }
            else
            {
                throw new NullReferenceException("无法获取作用域管理器");
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Only the private cache is disposed; caches registered in the parent's cache or scope
            // managers stay with those managers. Because Factory and AppParent are cleared
            // afterwards, any later GetValue, Free or ToString call on this bean throws.
            if (BeanCache != null)
            {
                BeanCache.Dispose();
                BeanCache = null;
            }
            this.Factory = null;
            this.AppParent = null;
        }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Factory.ToString();
        }

        #region 私有方法

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        private object Create()
        {
            // A null ControllerType yields null instead of an instance.
            // Activator.CreateInstance(Type) needs a public parameterless constructor, or it
            // throws.
            if (this.Factory.ControllerType != null)
            {
                var bean = Activator.CreateInstance(this.Factory.ControllerType);
                // Injection is optional: without a registered IAppBeanInjector the object is
                // returned exactly as constructed.
                var inject = AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                if (inject != null)
                {
                    inject.Inject(bean);
                }
                return bean;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        private object CreateFromCache()
        {
            if (this.Factory.ControllerType != null)
            {
                var bean = Activator.CreateInstance(this.Factory.ControllerType);
                // Same steps as Create, but the optional injector is the cache-aware one.
                var cacheInject = AppParent.GetObjectByName(typeof(IAppCacheBeanInjector).FullName) as IAppCacheBeanInjector;
                if (cacheInject != null)
                {
                    cacheInject.InjectFromCache(bean);
                }
                return bean;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        private object CreateFromScope(string scopeId)
        {
            if (this.Factory.ControllerType != null)
            {
                var bean = Activator.CreateInstance(this.Factory.ControllerType);
                var injector = AppParent.GetObjectByName(typeof(IAppScopeBeanInjector).FullName) as IAppScopeBeanInjector;
                if (injector != null)
                {
                    injector.InjectFromScope(bean, scopeId);
                }
                return bean;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
