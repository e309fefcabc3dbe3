/*
 * Hands out a session object for each storage mode and keeps it in a cache. GetValue uses a
 * private cache in BeanCache. GetValueFromCache uses the cache that the application's cache
 * manager holds under the factory's FactoryId. GetValueFromScope goes one level further: from the
 * scope manager to the cache manager for that scope id, then to the cache under FactoryId. The Get
 * methods create missing containers and the session lazily. The Free methods require those
 * containers to exist and throw NullReferenceException when they don't.
 */
using System;

namespace Mimevan.Tools.CSS.Local {
    internal class BaseServerSessionBean : Mimevan.Tools.App.Local.IAppPoolBean {

        private Mimevan.Tools.App.Local.IAppReptile __AppParent;
        /// <summary>
        /// 上级
        /// </summary>
        public Mimevan.Tools.App.Local.IAppReptile AppParent {
            get { return __AppParent; }
            set { __AppParent = value; }
        }

        private IServerSessionBeanFactory __Factory;
        /// <summary>
        /// 工厂
        /// </summary>
        internal IServerSessionBeanFactory Factory {
            get { return __Factory; }
            set { __Factory = value; }
        }

        /// <summary>
        /// Only the plain GetValue path uses this cache. It is created on the first GetValue and is
        /// the only cache Dispose disposes.
        /// </summary>
        private Mimevan.Tools.App.Local.IAppCache __BeanCache;
        //用于存储 Bean 的缓存
        internal Mimevan.Tools.App.Local.IAppCache BeanCache {
            get { return __BeanCache; }
            set { __BeanCache = value; }
        }


        public object GetValue() {
            //如果缓存对象为 NULL 则新建个基础缓存
            if (__BeanCache == null) {
                // Because this is created lazily, calling Free before any GetValue (and with no
                // BeanCache assigned) finds null and throws.
                __BeanCache = new BaseServerSessionCache();
            }
            //从缓存中获取 Session
            object tmpData = __BeanCache.Get();
            // A new session is created and added only when the cache yields nothing; otherwise the
            // cached object is returned.
            if (tmpData == null) {
                tmpData = Create();
                __BeanCache.Add(tmpData);
            }
            return tmpData;
        }

        public T GetValue<T>() {
            Object tmpData = GetValue();
            if (tmpData != null) {
                return (T) tmpData;
            } else {
                return default(T);
            }
        }

        public object GetValueFromCache() {
            object tmpData = null;
            // Managers are found by name, with the interface's full type name as the key, so the
            // cache manager must be registered under exactly that name.
            Mimevan.Tools.App.Local.IAppCacheManager tmpCacheMgt = __AppParent.GetObjectByName(typeof(Mimevan.Tools.App.Local.IAppCacheManager).FullName) as Mimevan.Tools.App.Local.IAppCacheManager;
            if (tmpCacheMgt != null) {
                //从缓存管理器中获取 Session 缓存
                Mimevan.Tools.App.Local.IAppCache tmpCache = tmpCacheMgt.GetCache(__Factory.FactoryId);
                if (tmpCache == null) {
                    tmpCache = new BaseServerSessionCache();
                    tmpCacheMgt.AddCache(tmpCache, __Factory.FactoryId);
                }
                //从缓存中获取 Session
                tmpData = tmpCache.Get();
                if (tmpData == null) {
                    // Sessions made in this mode are BaseServerCacheSession instead of
                    // BaseServerSession.
                    tmpData = CreateFromCache();
                    tmpCache.Add(tmpData);
                }
            } else {
                throw new NullReferenceException("无法获取缓存管理器");
            }
            return tmpData;
        }

        public T GetValueFromCache<T>() {
            Object tmpData = GetValueFromCache();
            if (tmpData != null) {
                return (T) tmpData;
            } else {
                return default(T);
            }
        }

        public object GetValueFromScope(String param) {
            object tmpData = null;
            Mimevan.Tools.App.Local.IAppScopeManager tmpScopeMgt = __AppParent.GetObjectByName(typeof(Mimevan.Tools.App.Local.IAppScopeManager).FullName) as Mimevan.Tools.App.Local.IAppScopeManager;
            if (tmpScopeMgt != null) {
                //从范围管理器中获取缓存管理
                Mimevan.Tools.App.Local.IAppCacheManager tmpCacheMgt = tmpScopeMgt.GetScope(param);
                if (tmpCacheMgt == null) {
                    tmpCacheMgt = new Mimevan.Tools.App.Local.BaseAppCacheManager();
                    tmpScopeMgt.AddScope(tmpCacheMgt, param);
                }
                //从缓存管理中获取 Session 缓存
                Mimevan.Tools.App.Local.IAppCache tmpCache = tmpCacheMgt.GetCache(__Factory.FactoryId);
                if (tmpCache == null) {
                    tmpCache = new BaseServerSessionCache();
                    tmpCacheMgt.AddCache(tmpCache, __Factory.FactoryId);
                }
                //从缓存中获取 Session
                tmpData = tmpCache.Get();
                if (tmpData == null) {
                    // The scope id is passed into the new BaseServerScopeSession.
                    tmpData = CreateFromScope(param);
                    tmpCache.Add(tmpData);
                }
            } else {
                throw new NullReferenceException("无法获取作用域管理器");
            }
            return tmpData;
        }

        public T GetValueFromScope<T>(string param) {
            Object tmpData = GetValueFromScope(param);
            if (tmpData != null) {
                return (T) tmpData;
            } else {
                return default(T);
            }
        }

        /// <summary>
        /// Unlike the Get methods, the Free methods never create missing caches. This one relies on
        /// BeanCache having been set by an earlier GetValue or by assignment.
        /// </summary>
        public void Free(object param) {
            if (__BeanCache != null) {
                __BeanCache.Free(param);
            } else {
                throw new NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
            }
        }

        public void FreeFromCache(object param) {
            Mimevan.Tools.App.Local.IAppCacheManager tmpCacheMgt = __AppParent.GetObjectByName(typeof(Mimevan.Tools.App.Local.IAppCacheManager).FullName) as Mimevan.Tools.App.Local.IAppCacheManager;
            if (tmpCacheMgt != null) {
                // Looks up the same FactoryId-keyed cache that GetValueFromCache uses; a missing
                // cache throws instead of being created.
                Mimevan.Tools.App.Local.IAppCache tmpCache = tmpCacheMgt.GetCache(__Factory.FactoryId);
                if (tmpCache != null) {
                    tmpCache.Free(param);
                } else {
                    throw new NullReferenceException("无法获取对象缓存：[" + __Factory.ToString() + "]");
                }
            } else {
                throw new NullReferenceException("无法获取缓存管理器");
            }
        }

        public void FreeFromScope(object param, string scopeId) {
            Mimevan.Tools.App.Local.IAppScopeManager tmpScopeMgt = __AppParent.GetObjectByName(typeof(Mimevan.Tools.App.Local.IAppScopeManager).FullName) as Mimevan.Tools.App.Local.IAppScopeManager;
            if (tmpScopeMgt != null) {
                // Walks the same path as GetValueFromScope (scope manager, then cache manager,
                // then the FactoryId cache), throwing at the first missing level instead of
                // creating it.
                Mimevan.Tools.App.Local.IAppCacheManager tmpCacheMgt = tmpScopeMgt.GetScope(scopeId);
                if (tmpCacheMgt != null) {
                    Mimevan.Tools.App.Local.IAppCache tmpCache = tmpCacheMgt.GetCache(__Factory.FactoryId);
                    if (tmpCache != null) {
                        tmpCache.Free(param);
                    } else {
                        throw new NullReferenceException("无法获取缓存：[" + __Factory.FactoryId + "] Scope: [" + scopeId + "]");
                    }
                } else {
                    throw new NullReferenceException("无法获取缓存管理器：Scope: [" + scopeId + "]");
                }
            } else {
                throw new NullReferenceException("无法获取作用域管理器");
            }
        }

        /// <summary>
        /// Only the private BeanCache is disposed; caches registered with the cache or scope
        /// managers stay with those managers.
        /// </summary>
        public void Dispose() {
            if (__BeanCache != null) {
                __BeanCache.Dispose();
                __BeanCache = null;
            }
            __Factory = null;
            __AppParent = null;
        }

        /// <summary>
        /// 创建 Session
        /// </summary>
        /// <returns>Session 对象</returns>
        private object Create() {
            return new BaseServerSession(__AppParent);
        }

        /// <summary>
        /// 从缓存中创建 Session
        /// </summary>
        /// <returns>Session 对象</returns>
        private object CreateFromCache() {
            return new BaseServerCacheSession(__AppParent);
        }

        /// <summary>
        /// 从范围中创建 Session
        /// </summary>
        /// <param name="scopeId">范围ID</param>
        /// <returns>Session 对象</returns>
        private object CreateFromScope(string scopeId) {
            return new BaseServerScopeSession(__AppParent, scopeId);
        }

    }

}
