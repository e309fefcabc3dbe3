/*
 * Declares adding a group list from a JSON token, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubCMemoryHelper
    {
        void AddGroupList(JToken param);
    }
}
