/*
 * Group operations: add returns a string id; delete, get and list each take a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelGroupService
    {
        string AddGroup(JToken param);
        void DeleteGroup(string param);
        JToken GetGroup(string param);
        JArray GetGroupList(string param);
    }
}
