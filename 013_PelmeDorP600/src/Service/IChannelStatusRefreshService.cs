/*
 * Declares a variable refresh update from a JSON token, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelStatusRefreshService
    {
        void UpdateVariable(JToken param);
    }
}
