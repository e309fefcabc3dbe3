/*
 * Channel operations: add returns a string, update takes JSON, and delete or get works on one
 * channel or a list by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelService
    {
        string AddChannel(JToken param);
        void UpdateChannel(JToken param);
        void DeleteChannel(string param);
        void DeleteChannelList(string param);
        JToken GetChannel(string param);
        JArray GetChannelList(string param);
    }
}
