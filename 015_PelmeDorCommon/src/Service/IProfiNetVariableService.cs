/*
 * Declares the variable operations: an add that returns a string, an OPC update by token, deleting
 * a list, and fetching one variable or a list by string; GetCount returns an integer.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableService
    {
        string AddVariable(JToken param);
        void UpdateOPC(JToken param);
        void DeleteVariableList(string param);
        JToken GetVariable(string param);
        JArray GetVariableList(string param);
        int GetCount(string param);
    }
}
