/*
 * Declares adding a list of variables, passed as a JArray, along with a parameter token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableEService
    {
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);
    }
}
