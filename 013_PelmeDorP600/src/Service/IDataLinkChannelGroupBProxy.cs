/*
 * Declares adding a group list from a JSON token and a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupBProxy
    {
        void AddGroupList(JToken addGroupListParam, JArray groupJArray);
    }
}
