/*
 * Declares the hub operations: an add that returns a string, an update by token, and deletion and
 * fetching of a hub by string or by parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModuleHubService
    {
        string AddHub(JToken param);
        void UpdateHub(JToken param);
        void DeleteHub(string param);
        void DeleteHubByParentId(string param);
        JToken GetHub(string param);
        JToken GetHubByParentId(string param);
    }
}
