/*
 * Declares adding a variable from a parameter token and a variable token; the result is a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSVariableCService
    {
        string AddVariable(JToken addVariableParam, JToken variableJToken);
    }
}
