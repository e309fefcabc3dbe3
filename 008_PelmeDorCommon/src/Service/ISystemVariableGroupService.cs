/*
 * Declares group add (which returns a string), update from JSON, and deletes and reads keyed by a
 * string or by a parent id; both reads return JSON tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISystemVariableGroupService
    {
        string AddGroup(JToken param);

        void UpdateGroup(JToken param);

        void DeleteGroup(string param);

        void DeleteGroupByParentId(string param);

        JToken GetGroup(string param);

        JToken GetGroupByParentId(string param);
    }
}
