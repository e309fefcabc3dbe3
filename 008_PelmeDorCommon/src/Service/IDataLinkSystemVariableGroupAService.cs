/*
 * Declares adding a group from a parameter token and a variable JArray, which returns a string,
 * and deleting groups by a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableGroupAService
    {
        string AddGroup(JToken addGroupParam, JArray variableJArray);

        void DeleteGroupByParentId(string param);
    }
}
