/*
 * Declares the hub operations: an add that returns a string, deletion by string or parent id,
 * updates directly or by parent id from tokens, and fetching by string or by parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupHubService
    {
        string AddHub(JToken param);
        void DeleteHub(string param);
        void DeleteHubByParentId(string param);
        void UpdateHub(JToken param);
        void UpdateHubByParentId(JToken param);
        JToken GetHub(string param);
        JToken GetHubByParentId(string param);
    }
}
