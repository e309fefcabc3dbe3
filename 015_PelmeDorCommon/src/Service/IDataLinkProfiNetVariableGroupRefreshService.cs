/*
 * Declares two updates: a group list from one token, and a single group from an update token plus
 * the group token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableGroupRefreshService
    {
        void UpdateGroupList(JToken param);
        void UpdateGroup(JToken updateGroupJToken, JToken groupJToken);
    }
}
