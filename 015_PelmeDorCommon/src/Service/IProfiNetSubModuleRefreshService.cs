/*
 * Declares one void module update that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModuleRefreshService
    {
        void UpdateModule(JToken param);
    }
}
