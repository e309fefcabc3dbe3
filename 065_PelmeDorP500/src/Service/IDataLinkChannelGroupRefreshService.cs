/*
 * Refreshes groups: a whole list from parameters, or one group given its JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelGroupRefreshService
    {
        void UpdateGroupList(JToken param);
        void UpdateGroup(JToken updateGroupParam, JToken groupJToken);
    }
}
