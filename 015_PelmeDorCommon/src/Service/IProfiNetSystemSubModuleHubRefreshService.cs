/*
 * Declares one void hub update that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSystemSubModuleHubRefreshService
    {
        void UpdateHub(JToken param);
    }
}
