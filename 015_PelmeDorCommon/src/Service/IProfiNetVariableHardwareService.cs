/*
 * Declares three lookups: a variable list by string, and a single variable or a bit variable, each
 * from a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableHardwareService
    {
        JArray GetVariableList(string param);
        JToken GetVariable(JToken param);
        JToken GetBitVariable(JToken param);
    }
}
