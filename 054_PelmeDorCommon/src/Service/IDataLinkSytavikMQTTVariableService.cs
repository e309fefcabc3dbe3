/*
 * Declares add, update, clear, flush and delete calls for variables, mostly in pairs of a
 * G-suffixed void form beside a plain form. Among the adds, only the plain forms return values: a
 * string for one item and a JArray for a list.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Service
{
    public interface IDataLinkSytavikMQTTVariableService
    {

        void AddVariableG(JToken addVariableParam, JToken variableJToken);
        string AddVariable(JToken addVariableParam, JToken variableJToken);
        void AddVariableListG(JToken addVariableListGParam, JArray variableJArray);
        JArray AddVariableList(JToken addVariableListParam, JArray variableJArray);
        void UpdateVariable(JToken param);
        void UpdateVariableList(JArray param);
        void ClearVariableListG(JToken param);
        void ClearVariableList(JToken param);
        void FlushVariableListG(JToken param);
        void FlushVariableList(JToken flushVariableListParam, JArray variableJArray);
        /// <summary>
        /// Overloaded: one delete takes a JToken and the other a string.
        /// </summary>
        void DeleteVariable(JToken param);
        void DeleteVariable(string param);
        void DeleteVariableList(JArray param);
    }
}
