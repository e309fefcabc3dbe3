/*
 * Declares fetching a channel list by string or one channel by token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface IChannelBuilder
    {
        JArray GetChannelList(string param);

        JToken GetChannel(JToken param);
    }
}
