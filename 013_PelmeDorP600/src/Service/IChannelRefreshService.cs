/*
 * Declares a channel refresh update from a JSON token, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelRefreshService
    {
        void UpdateChannel(JToken param);
    }
}
