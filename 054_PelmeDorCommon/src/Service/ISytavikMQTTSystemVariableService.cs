/*
 * Declares variable add, update, delete, get and list calls; list reads come in two string-keyed
 * forms, GetVariableList and GetEnableVariableList, and add returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTSystemVariableService
    {
        string AddVariable(JToken param);
        void UpdateVariable(JToken param);
        void DeleteVariable(string param);
        void DeleteVariableList(string param);     
        JToken GetVariable(string param);
        JArray GetVariableList(string param);
        JArray GetEnableVariableList(string param);
    }
}
