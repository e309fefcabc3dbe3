/*
 * Contract whose one void method takes a parameter token and a channel token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.P600.Service
{
    public interface IDataLinkDXQChannelRefreshService
    {
        void UpdateChannel(JToken updateChannelParam, JToken channelJToken);
    }
}
