/*
 * Declares variable operations on Newtonsoft JSON tokens. AddVariableList returns a JArray and
 * AddVariable returns a string. The update and delete members return nothing, and DeleteVariable
 * takes a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMitsubishiPLCVariableBusinessService
    {
        JArray AddVariableList(JToken param);
        string AddVariable(JToken param);
        void UpdateVariableList(JArray param);
        void UpdateVariable(JToken param);
        void DeleteVariableList(JArray param);
        void DeleteVariable(string param);
    }
}
