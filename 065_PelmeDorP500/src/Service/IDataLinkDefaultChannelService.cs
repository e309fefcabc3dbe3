/*
 * Adds a JArray of default channels with parameters; deletes a list by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkDefaultChannelService
    {
        void AddChannelList(JToken addChannelListParam, JArray channelJArray);
        void DeleteChannelList(string param);
    }
}
