/*
 * Declares variable operations that take JSON tokens or id strings.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkModBusVariableService
    {
        /// <summary>
        /// Takes the variable data separately from the general parameter.
        /// </summary>
        string AddVariable(JToken param, JToken variableJToken);

        void UpdateVariable(JToken param);

        void DeleteVariable(string param);

        void ClearVariable(string param);

        /// <summary>
        /// Takes group and variable tokens alongside the parameter and returns a JSON token.
        /// </summary>
        JToken AllocVariable(JToken param, JToken groupJToken, JToken variableJToken);

        void FlushVariableList(JToken param);

        /// <summary>
        /// The single-variable counterpart of FlushVariableList, with the variable passed
        /// separately.
        /// </summary>
        void FlushVariable(JToken param, JToken variableJToken);

        JToken AnalyseAddVariable(JToken param);
    }
}
