/*
 * Declares a channel update driven by a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelBusinessObserverService
    {
        void UpdateChannel(JToken param);
    }
}
