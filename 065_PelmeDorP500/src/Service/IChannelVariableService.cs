/*
 * Variable operations: add returns a string; delete, get and list each take a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelVariableService
    {
        string AddVariable(JToken param);
        void DeleteVariable(string param);
        JToken GetVariable(string param);
        JArray GetVariableList(string param);
    }
}
