/*
 * Declares transport-level variable operations, each taking a JToken context as its first
 * argument. The add members also take a JToken parameter object before the variables and return a
 * JArray or a string. The update, delete and AllocVariable members take only the context and the
 * variable tokens and return nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSiemensPLCVariableService
    {
        JArray AddVariableList(JToken contextJToken, JToken addVariableListParam, JArray variableJArray);
        string AddVariable(JToken contextJToken, JToken addVariableParam, JToken variableJToken);
        void UpdateVariableList(JToken contextJToken, JArray variableJArray);
        void UpdateVariable(JToken contextJToken, JToken variableJToken);
        void DeleteVariableList(JToken contextJToken, JArray variableJArray);
        void DeleteVariable(JToken contextJToken, JToken variableJToken);
        void AllocVariable(JToken contextJToken, JToken variableJToken);
    }
}
