/*
 * Declares fetching a module list by string or one module by token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface IChannelGroupBuilder
    {
        JArray GetModuleList(string param);

        JToken GetModule(JToken param);
    }
}
