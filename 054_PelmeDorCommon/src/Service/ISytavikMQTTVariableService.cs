/*
 * Declares variable add, update, delete, get and list calls, a list filtered by a JToken argument,
 * and an int count keyed by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTVariableService
    {
        string AddVariable(JToken param);
        void UpdateVariable(JToken param);
        void DeleteVariable(string param);
        void DeleteVariableList(string param);     
        JToken GetVariable(string param);
        JArray GetVariableList(string param);
        JArray GetVariableListByIOType(JToken param);
        int GetVariableCount(string param);
    }
}
