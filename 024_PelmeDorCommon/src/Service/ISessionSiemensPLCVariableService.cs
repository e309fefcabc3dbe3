/*
 * Declares session variable operations. The list forms take a JToken parameter object followed by
 * a JArray, and AddVariable takes a parameter object followed by the variable token.
 * UpdateVariable takes only a JToken, and DeleteVariable takes only a string. AddVariableList
 * returns a JArray and AddVariable returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISessionSiemensPLCVariableService
    {
        JArray AddVariableList(JToken addVariableListParam, JArray variableJArray);
        string AddVariable(JToken addVariableParam, JToken variableJToken);
        void UpdateVariableList(JToken updateVariableListParam, JArray param);
        void UpdateVariable(JToken param);
        void DeleteVariableList(JToken deleteVariableListParam, JArray param);
        void DeleteVariable(string param);
    }
}
