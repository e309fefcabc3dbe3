/*
 * Declares a group lookup mapping one JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupBMemoryHelper
    {
        JToken GetGroup(JToken param);
    }
}
