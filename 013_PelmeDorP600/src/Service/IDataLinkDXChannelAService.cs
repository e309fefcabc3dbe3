/*
 * Contract whose one void method takes a JSON parameter token plus a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkDXChannelAService
    {
        void AddChannelList(JToken addChannelListParam, JArray channelJArray);
    }
}
