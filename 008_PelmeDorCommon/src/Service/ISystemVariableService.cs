/*
 * Declares variable add returning a string, an OPC update from JSON, deletes and a read by string,
 * a name lookup from JSON, and a string-keyed JArray list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISystemVariableService
    {
        string AddVariable(JToken param);

        void UpdateOPC(JToken param);

        void DeleteVariable(string param);

        void DeleteVariableList(string param);

        JToken GetVariable(string param);

        JToken GetVariableByName(JToken param);

        JArray GetVariableList(string param);
    }
}
