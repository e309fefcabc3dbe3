/*
 * Declares the hub operations: an add that returns a string, and deletion and fetching of a hub
 * directly by string or by parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSystemSubModuleHubService
    {
        string AddHub(JToken param);
        void DeleteHub(string param);
        void DeleteHubByParentId(string param);
        JToken GetHub(string param);
        JToken GetHubByParentId(string param);
    }
}
