/*
 * Adds default channels: a JArray with shared parameters, or one channel that returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDefaultChannelAService
    {
        void AddChannelList(JToken addChannelListParam, JArray channelJArray);
        string AddChannel(JToken addChannelParam, JToken channelJToken);
    }
}
