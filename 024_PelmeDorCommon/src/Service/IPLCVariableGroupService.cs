/*
 * Declares variable-group operations. AddGroup returns a string, and UpdateGroup takes a JToken.
 * Delete, list and count each come in a string-keyed form and a ByArea form that takes a JToken.
 * Lists are returned as JArray and counts as int.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCVariableGroupService
    {
        string AddGroup(JToken param);
        void UpdateGroup(JToken param);
        void DeleteGroup(string param);
        void DeleteGroupList(string param);
        void DeleteGroupListByArea(JToken param);
        JToken GetGroup(string param);
        JArray GetGroupList(string param);
        JArray GetGroupListByArea(JToken param);
        int GetGroupCount(string param);
        int GetGroupCountByArea(JToken param);
    }
}
