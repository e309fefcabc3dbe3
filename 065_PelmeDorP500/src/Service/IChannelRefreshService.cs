/*
 * Declares a channel refresh UpdateChannel that takes JSON and has no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelRefreshService
    {
        void UpdateChannel(JToken param);
    }
}
