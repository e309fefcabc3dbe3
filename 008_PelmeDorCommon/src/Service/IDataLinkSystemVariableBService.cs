/*
 * Has the same AddVariable signature as the A variant: two JSON tokens in, one string out.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableBService
    {
        string AddVariable(JToken addVariableParam, JToken variableJToken);
    }
}
