/*
 * Declares group allocation that maps a JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupDMemoryHelper
    {
        JToken AllocGroup(JToken param);
    }
}
