/*
 * Declares adding a JArray of variables with a parameter token, and deleting a list by a string
 * key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableGService
    {
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);

        void DeleteVariableList(string param);
    }
}
