/*
 * Keeps a registry of cache managers keyed by scope id strings, generating a GUID id when the
 * caller supplies none. CreateScope registers a new BaseAppCacheManager, and the AddScope
 * overloads register an existing manager. GetScope looks a manager up, and RemoveScope unregisters
 * it. Dispose disposes every registered manager and drops the registry, after which the other
 * methods throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Mimevan.Tools.App.Local
{
    [DebuggerStepThrough]
    public class BaseAppScopeManager : IAppScopeManager, IAppObject
    {
        /// <summary>
        /// Maps each scope id to its manager. Keys are unique, and a null key makes every
        /// Dictionary operation throw.
        /// </summary>
        private Dictionary<string, IAppCacheManager> __ScopeList = new Dictionary<string, IAppCacheManager>();


        public Dictionary<string, IAppCacheManager> ScopeList
        {
            [DebuggerStepThrough]
            get
            {
                return __ScopeList;
            }
            [DebuggerStepThrough]
            set
            {
                __ScopeList = value;
            }
        }

        [DebuggerStepThrough]
        public string CreateScope()
        {
            // Guid.ToString gives the 36-character hyphenated form, so generated ids practically
            // never collide with existing keys.
            string vScopeId = Guid.NewGuid().ToString();

            __ScopeList.Add(vScopeId, new BaseAppCacheManager());

            return vScopeId;
        }

        [DebuggerStepThrough]
        public string AddScope(IAppCacheManager param)
        {
            string vScopeId = Guid.NewGuid().ToString();

            __ScopeList.Add(vScopeId, param);

            return vScopeId;
        }

        [DebuggerStepThrough]
        public void AddScope(IAppCacheManager param, string scopeId)
        {
            // Dictionary.Add throws ArgumentException when scopeId is already registered, so an
            // existing scope is never replaced.
            __ScopeList.Add(scopeId, param);
        }

        [DebuggerStepThrough]
        public IAppCacheManager RemoveScope(string param)
        {
            // The removed manager is returned to the caller without being disposed; an unknown id
            // returns null and changes nothing.
            IAppCacheManager vAppScope = GetScope(param);

            if (vAppScope != null)
            {
                __ScopeList.Remove(param);
            }

            return vAppScope;
        }

        [DebuggerStepThrough]
        public IAppCacheManager GetScope(string param)
        {
            IAppCacheManager vAppScope = null;

            // TryGetValue leaves null in the out value when the id is absent.
            __ScopeList.TryGetValue(param, out vAppScope);

            return vAppScope;
        }

        [DebuggerStepThrough]
        public void Dispose()
        {
            if (__ScopeList != null)
            {
                if (__ScopeList.Count > 0)
                {
                    foreach(object vAppScope in __ScopeList.Values)
                    {
                        (vAppScope as IDisposable).Dispose();
                    }

                    __ScopeList.Clear();
                }

                __ScopeList = null;
            }
        }
    }
}
