/*
 * Adds a JArray of variables with parameters; deletes a list by string or one variable by JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelVariableService
    {
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);
        void DeleteVariableList(string param);
        void DeleteVariable(JToken param);
    }
}
