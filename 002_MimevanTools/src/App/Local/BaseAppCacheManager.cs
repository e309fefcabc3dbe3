/*
 * Keeps caches in a dictionary keyed by a string id and disposes all of them together when the
 * manager itself is disposed.
 */
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// APP缓存管理器
    /// </summary>
    public class BaseAppCacheManager : IAppCacheManager, IAppObject
    {
        private Dictionary<string, IAppCache> __CacheList = new Dictionary<string, IAppCache>();
        public Dictionary<string, IAppCache> CacheList { get => __CacheList; set => __CacheList = value; }

        [System.Obsolete]
        public string AddCache(IAppCache param)
        {
            string cacheId = System.Guid.NewGuid().ToString();
            __CacheList.Add(cacheId, param);
            return cacheId;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if cacheId is already present, so each id can be
        /// used only once.
        /// </summary>
        public void AddCache(IAppCache param, string cacheId)
        {
            __CacheList.Add(cacheId, param);
        }

        /// <summary>
        /// Returns the removed cache, or null when no cache has that id. The removed cache is not
        /// disposed.
        /// </summary>
        public IAppCache RemoveCache(string param)
        {
            IAppCache appCache = GetCache(param);
            if (appCache != null)
            {
                __CacheList.Remove(param);
            }
            return appCache;
        }

        public IAppCache GetCache(string param)
        {
            IAppCache appCache = null;
            __CacheList.TryGetValue(param, out appCache);
            return appCache;
        }

        /// <summary>
        /// Disposes every held cache before it clears the dictionary and drops it.
        /// </summary>
        public void Dispose()
        {
            if (__CacheList != null)
            {
                if (__CacheList.Count > 0)
                {
                    foreach (IAppCache appCache in __CacheList.Values)
                    {
                        appCache.Dispose();
                    }
                    __CacheList.Clear();
                }
                __CacheList = null;
            }
        }
    }
}
