/*
 * Declares variable add, update, flush and delete calls that take JSON or a string, plus
 * GetFreeVariableCount, an int count keyed by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTVariableBusinessService
    {
        string AddVariable(JToken param);
        JArray AddVariableList(JToken param);
        void UpdateVariable(JToken param);
        void UpdateVariableList(JArray param);
        void FlushVariableList(JToken param);
        void DeleteVariable(string param);
        void DeleteVariableList(JArray param);
        int GetFreeVariableCount(string param);
    }
}
