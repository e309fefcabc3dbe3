/*
 * Declares variable operations. AddVariable returns a string, and single and list deletes and gets
 * take a string. GetVariableListByGroup takes a string and GetVariableListByArea takes a JToken;
 * both return a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCVariableService
    {
        string AddVariable(JToken param);
        void UpdateVariable(JToken param);
        void DeleteVariable(string param);
        void DeleteVariableList(string param);
        JToken GetVariable(string param);
        JArray GetVariableList(string param);
        JArray GetVariableListByArea(JToken param);
        JArray GetVariableListByGroup(string param);
    }
}
