/*
 * Declares hub add, update, delete and lookup, the last three keyed by parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelGroupHubService
    {
        string AddHub(JToken param);

        void UpdateHubByParentId(JToken param);

        void DeleteHubByParentId(string param);

        JToken GetHubByParentId(string param);
    }
}
