/*
 * Declares a variable update taking a JSON token, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelStatusObserverService
    {
        void UpdateVariable(JToken param);
    }
}
