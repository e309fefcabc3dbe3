/*
 * Declares two lookups: an argument list by a string, and a single argument by a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetArgumentHardwareService
    {
        JArray GetArgumentList(string param);
        JToken GetArgument(JToken param);
    }
}
