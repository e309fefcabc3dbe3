/*
 * Hands out repository instances for one factory under three lifetimes. The first is a private
 * cache held in this object. The second is a cache taken from the parent's cache manager. The
 * third is a cache inside a named scope of the parent's scope manager. Each path fetches or
 * creates its cache, keyed by the factory id in the shared managers, and asks it for an instance.
 * On a miss it builds one with the matching Create method and adds it back. Building creates the
 * factory's type by reflection and, for repository types, attaches an SQL session from the session
 * factory bean, fetched through the same lifetime path. The Free methods hand instances back to
 * the same caches, and Dispose releases the private cache and drops all references.
 */
#pragma warning disable
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.Db.Local
{
    internal class BaseAppRepositoryBean : IAppPoolBean
    {
        /// <summary>
        /// The container that the cache manager, the scope manager and the session factory bean are
        /// looked up from, each by its interface's full name.
        /// </summary>
        private IAppReptile __AppParent;
        /// <summary>
        /// Supplies the type to build, the id that keys shared caches and the data source used when
        /// choosing a session.
        /// </summary>
        private IAppRepositoryBeanFactory __Factory;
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
        internal IAppRepositoryBeanFactory Factory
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
        /// 获取一个实例
        /// </summary>
        /// <returns></returns>
        public object GetValue()
        {
            // Lazy creation, so Free throws until GetValue has run at least once.
            if (__BeanCache == null)
            {
                __BeanCache = new BaseAppRepositoryCache();
            }

            // A null from the cache means no instance is available, so one is built and added; a
            // null from Create (no bean type) is added as well.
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
                // Caches in a shared manager are keyed by FactoryId, so each factory gets its own
                // cache there; a missing one is created and registered on first use.
                IAppCache _Cache = _CacheManager.GetCache(__Factory.FactoryId);
                if (_Cache == null)
                {
                    _Cache = new BaseAppRepositoryCache();
                    _CacheManager.AddCache(_Cache, __Factory.FactoryId);
                }
                result = _Cache.Get();
                if (result == null)
                {
                    // Same miss handling as GetValue, but the session is resolved through the
                    // cache-manager path.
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
                // Each scope id maps to its own cache manager, created on first use. For example,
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
                    _Cache = new BaseAppRepositoryCache();
                    _CacheManager.AddCache(_Cache, __Factory.FactoryId);
                }
                result = _Cache.Get();
                if (result == null)
                {
                    // The scope id is passed on so that the session factory is also resolved
                    // within the same scope.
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
                // Unlike GetValueFromCache, freeing never creates a missing cache and throws
                // instead.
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
                // Only the private cache is disposed; caches held by the shared managers are left
                // as they are.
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
                IAppRepository _AppRepository = result as IAppRepository;
                // Types that do not implement IAppRepository are returned without a session.
                if (_AppRepository != null)
                {
                    // The session factory is read through plain GetValue, the same lifetime path
                    // as this call.
                    ISqlSessionFactory SqlSessionFactory = (__AppParent.GetObjectByName(typeof(ISqlSessionFactory).FullName) as IAppBean).GetValue<ISqlSessionFactory>();
                    AssignSession(_AppRepository, SqlSessionFactory);
                }
                return result;
            }
            return null;
        }

        private object CreateFromCache()
        {
            if (__Factory.BeanType != null)
            {
                object result = System.Activator.CreateInstance(__Factory.BeanType);
                IAppRepository _AppRepository = result as IAppRepository;
                if (_AppRepository != null)
                {
                    // The session factory comes from the cache-manager path, matching
                    // GetValueFromCache.
                    ISqlSessionFactory SqlSessionFactory = (__AppParent.GetObjectByName(typeof(ISqlSessionFactory).FullName) as IAppCacheBean).GetValueFromCache<ISqlSessionFactory>();
                    AssignSession(_AppRepository, SqlSessionFactory);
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
                IAppRepository _AppRepository = result as IAppRepository;
                if (_AppRepository != null)
                {
                    // The session factory is taken from the same scope id as the repository.
                    ISqlSessionFactory SqlSessionFactory = (__AppParent.GetObjectByName(typeof(ISqlSessionFactory).FullName) as IAppScopeBean).GetValueFromScope<ISqlSessionFactory>(scopeId);
                    AssignSession(_AppRepository, SqlSessionFactory);
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// 为持久层对象关联会话：优先按数据源，其次按对象类型，最后使用默认会话
        /// </summary>
        private void AssignSession(IAppRepository repository, ISqlSessionFactory sessionFactory)
        {
            // A data source wins: a non-empty name picks the session by that name and returns,
            // even if the lookup gives null. Otherwise the bean type is tried, then the default
            // session. For example, DataSource "" or null leads to GetSession(BeanType), and a
            // null from that leads to GetSession().
            string dataSource = this.Factory.DataSource;
            if (dataSource != null && dataSource.Length > 0)
            {
                repository.SqlSession = sessionFactory.GetSession(dataSource);
                return;
            }
            ISqlSession _SqlSession = sessionFactory.GetSession(this.Factory.BeanType);
            repository.SqlSession = _SqlSession != null ? _SqlSession : sessionFactory.GetSession();
        }
    }
}
