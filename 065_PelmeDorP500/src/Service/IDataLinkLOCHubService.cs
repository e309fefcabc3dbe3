/*
 * Adds a hub from parameters and a LOC JArray; deletes hubs by parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCHubService
    {
        void AddHub(JToken addHubParam, JArray locJArray);
        void DeleteHubByParentId(string param);
    }
}
