/*
 * Pairs the C interface's AddVariableList signature with the F interface's string-based
 * DeleteVariableList in one contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
     public interface IDataLinkSystemVariableGService
    {
        void AddVariableList(JToken addVariableListParam, JArray variableJArray);

        void DeleteVariableList(string param);
    }
}
