/*
 * Declares an AddVariable contract that takes a parameter token and a variable token and returns a
 * string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableAService
    {
        string AddVariable(JToken addVariableParam, JToken variableJToken);

    }
}
