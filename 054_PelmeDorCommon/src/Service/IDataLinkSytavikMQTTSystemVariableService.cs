/*
 * Declares add, update, clear and refresh calls for variables. Single-item calls take a request
 * JToken plus one variable token, list calls take a request token plus a JArray, and clear takes
 * one JToken. Only AddVariable returns a value, a string.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Service
{
    public interface IDataLinkSytavikMQTTSystemVariableService
    {

        string AddVariable(JToken addVariableParam, JToken variableJToken);
        void AddVariableList(JToken addVariableListParam, JArray variableJArray, JArray variableTemplateJArray);
        void UpdateVariable(JToken updateVariableParam, JToken variableJToken);
        void UpdateVariableList(JToken updateVariableListParam, JArray variableJArray);
        void ClearVariableList(JToken param);
        void RefreshVariableList(JToken refreshVariableListParam, JArray variableJArray);
    }
}
