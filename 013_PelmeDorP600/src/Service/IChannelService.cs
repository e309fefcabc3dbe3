/*
 * Declares channel operations: add returning a string, update, single and list deletes, and single
 * and list lookups.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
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
