/*
 * DI510 channel link: add one channel (string result) or a JArray of channels; delete a list by
 * string or one channel by JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDI510ChannelService
    {
        void AddChannelList(JToken addChannelListParam, JArray channelJArray);
        string AddChannel(JToken addChannelParam, JToken channelJToken);
        void DeleteChannelList(string param);
        void DeleteChannel(JToken param);
    }
}
