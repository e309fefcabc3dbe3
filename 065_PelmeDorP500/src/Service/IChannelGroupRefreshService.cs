/*
 * Declares UpdateGroup, which takes JSON parameters and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelGroupRefreshService
    {
        void UpdateGroup(JToken param);
    }
}
