using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableJService
    {
        /// <summary>
        /// Combines add-variable with delete-by-name on one contract.
        /// </summary>
        string AddVariable(JToken addVariableParam, JToken variableJToken);

        void DeleteVariableByName(JToken param);
    }
}
