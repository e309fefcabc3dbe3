/*
 * Declares a void AddVariableList that takes a parameter token plus a JArray of variable entries.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableCService
    {
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);

    }
}
