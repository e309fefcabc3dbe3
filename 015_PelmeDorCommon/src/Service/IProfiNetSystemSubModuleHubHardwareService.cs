/*
 * Declares a lookup that fetches a hub token by a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSystemSubModuleHubHardwareService
    {
        JToken GetHubByParentId(string param);
    }
}
