/*
 * Builds module JSON: a list from a string, or one module from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface IChannelGroupBuilder
    {
        JArray GetModuleList(string param);
        JToken GetModule(JToken param);
    }
}
