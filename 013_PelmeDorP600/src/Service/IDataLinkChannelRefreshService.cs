/*
 * Contract with two void methods, one taking a single JSON token and the other taking two tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelRefreshService
    {
        void UpdateChannelList(JToken param);

        void UpdateChannel(JToken updateChannelParam, JToken channelJToken);
    }
}
