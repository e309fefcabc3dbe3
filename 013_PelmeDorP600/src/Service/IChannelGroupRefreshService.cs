/*
 * Declares a group update taking a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelGroupRefreshService
    {
        void UpdateGroup(JToken param);
    }
}
