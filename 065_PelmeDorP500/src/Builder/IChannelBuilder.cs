/*
 * Builds channel JSON: a list from a string parameter, or one channel from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface IChannelBuilder
    {
        JArray GetChannelList(string param);
        JToken GetChannel(JToken param);
    }
}
