/*
 * Declares a DI510 UpdateChannelList that takes JSON and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDI510ChannelBusinessService
    {
        void UpdateChannelList(JToken param);
    }
}
