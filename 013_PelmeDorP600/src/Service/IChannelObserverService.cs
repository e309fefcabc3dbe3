/*
 * Declares a channel update taking a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelObserverService
    {
        void UpdateChannel(JToken param);
    }
}
