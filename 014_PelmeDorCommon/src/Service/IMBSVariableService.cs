/*
 * Declares operations to create, change, remove and read variables, one at a time or as a list,
 * and to count them.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSVariableService
    {
        string AddVariable(JToken param);

        void UpdateVariable(JToken param);

        void DeleteVariable(string param);

        void DeleteVariableList(string param);

        JToken GetVariable(string param);

        JArray GetVariableList(string param);

        /// <summary>
        /// Returns the count as an int, while GetVariableList returns the variables themselves as a
        /// JArray.
        /// </summary>
        int GetVariableCount(string param);
    }
}
