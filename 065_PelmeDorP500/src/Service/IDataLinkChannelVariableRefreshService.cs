/*
 * Refreshes variables: a whole list from parameters, or one variable with its JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelVariableRefreshService
    {
        void UpdateVariableList(JToken param);
        void UpdateVariable(JToken updateVariableParam, JToken variableJToken);
    }
}
