/*
 * Declares group updates: a list from one token, and a single group from two tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupRefreshProxy
    {
        void UpdateGroupList(JToken param);

        void UpdateGroup(JToken updateGroupParam, JToken groupJToken);
    }
}
