/*
 * Updates DI510 channels: a JArray with shared parameters, or one channel with its JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ITransportDI510ChannelService
    {
        void UpdateChannelList(JToken updateChannelListParam, JArray channelJArray);
        void UpdateChannel(JToken updateChannelParam, JToken channelJToken);
    }
}
