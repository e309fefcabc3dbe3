/*
 * AddVariable takes a parameter token and a variable token and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelVariableBService
    {
        string AddVariable(JToken addVariableParam, JToken variableJToken);
    }
}
