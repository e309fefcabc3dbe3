/*
 * Declares another AddVariable contract: parameter and variable tokens in, a string returned.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableHService
    {
        string AddVariable(JToken addVariableParam, JToken variableJToken);
    }
}
