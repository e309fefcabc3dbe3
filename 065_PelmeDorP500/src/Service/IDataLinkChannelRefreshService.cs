/*
 * Refreshes channels: a list from parameters, or one channel given its JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelRefreshService
    {
        void UpdateChannelList(JToken param);
        void UpdateChannel(JToken flushChannelParam, JToken channelJToken);
    }
}
