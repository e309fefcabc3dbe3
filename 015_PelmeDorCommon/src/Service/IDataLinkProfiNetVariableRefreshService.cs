/*
 * Declares two updates: a variable list from one token, and one variable from a refresh parameter
 * token plus the variable token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableRefreshService
    {
        void UpdateVariableList(JToken param);
        void UpdateVariable(JToken refreshVariableParam,JToken variableJToken);
    }
}
