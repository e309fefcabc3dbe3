/*
 * Contract whose one method takes parameter and channel tokens and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkDXIChannelAService
    {
        string AddChannel(JToken addChannelParam, JToken channelJToken);
    }
}
