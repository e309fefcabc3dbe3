/*
 * Contract that keeps an IAppCacheManager per scope in a settable dictionary keyed by string.
 * CreateScope and the first AddScope return a string; there is also removal and lookup.
 */
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    public interface IAppScopeManager
    {
        Dictionary<string, IAppCacheManager> ScopeList { get; set; }

        string CreateScope();

        string AddScope(IAppCacheManager param);

        void AddScope(IAppCacheManager param, string scopeId);

        IAppCacheManager RemoveScope(string param);

        IAppCacheManager GetScope(string param);
    }
}
