/*
 * Converts module JSON: an array to an array, or a token to a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface IChannelGroupAdapter
    {
        JArray GetModuleList(JArray param);
        JToken GetModule(JToken param);
    }
}
