/*
 * Declares a channel list query returning a JArray for a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelViewService
    {
        JArray GetChannelList(string param);
    }
}
