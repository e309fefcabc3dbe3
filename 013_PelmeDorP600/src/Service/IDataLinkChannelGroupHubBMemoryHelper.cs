/*
 * Declares adding a group from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubBMemoryHelper
    {
        string AddGroup(JToken param);
    }
}
