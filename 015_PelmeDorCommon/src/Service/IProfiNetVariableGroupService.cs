/*
 * Declares the group operations: an add that returns a string, deletion, single fetch and list
 * fetch by string, and a lookup by IO type from a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupService
    {
        string AddGroup(JToken param);
        void DeleteGroup(string param);
        JToken GetGroup(string param);
        JArray GetGroupList(string param);
        JToken GetGroupByIOType(JToken param);
    }
}
