/*
 * Declares a channel list query returning a JArray for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Builder
{
    public interface IChannelBuilder
    {
        JArray GetChannelList(string param);
    }
}
