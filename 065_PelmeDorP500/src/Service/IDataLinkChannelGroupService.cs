/*
 * Adds one group (returning a string) or a JArray of groups; deletes one by JSON or many by
 * string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelGroupService
    {
        string AddGroup(JToken addGroupParam, JToken groupJToken);
        void AddGroupList(JToken addGroupListParam, JArray groupJArray);
        void DeleteGroup(JToken param);
        void DeleteGroupList(string param);
    }
}
