/*
 * Declares a module update from an update parameter token plus the module token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVirtualPortSubModuleRefreshAService
    {
        void UpdateModule(JToken updateModuleParam, JToken moduleJToken);
    }
}
