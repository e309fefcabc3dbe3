/*
 * Updates default channels: a whole JArray, or one channel token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ITransportDefaultChannelService
    {
        void UpdateChannelList(JArray param);
        void UpdateChannel(JToken param);
    }
}
