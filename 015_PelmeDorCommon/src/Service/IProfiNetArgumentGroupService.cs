/*
 * Declares adding a group, which returns a string, deleting a group by string, and listing groups.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetArgumentGroupService
    {
        string AddGroup(JToken param);
        void DeleteGroup(string param);
        JArray GetGroupList(string param);
    }
}
