/*
 * Declares channel adds: a list from a JArray, and a single one returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelAService
    {
        void AddChannelList(JToken addChannelListParam, JArray channelJArray);

        string AddChannel(JToken addChannelParam, JToken channelJToken);
    }
}
