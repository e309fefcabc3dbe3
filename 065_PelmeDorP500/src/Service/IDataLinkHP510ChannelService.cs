/*
 * Adds a JArray of HP510 channels with parameters; deletes a list by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkHP510ChannelService
    {
        void AddChannelList(JToken addChannelListParam, JArray channelJArray);
        void DeleteChannelList(string param);
    }
}
