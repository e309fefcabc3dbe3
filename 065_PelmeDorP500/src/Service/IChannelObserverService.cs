/*
 * Single channel update operation that takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelObserverService
    {
        void UpdateChannel(JToken param);
    }
}
