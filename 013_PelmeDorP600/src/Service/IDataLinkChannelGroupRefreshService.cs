/*
 * Declares a group update from two JSON tokens, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupRefreshService
    {
        void UpdateGroup(JToken updateGroupParam, JToken groupJToken);
    }
}
