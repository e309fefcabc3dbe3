/*
 * Declares one module-list call that takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface IChannelGroupHubRemoter
    {
        void GetModuleList(JToken param);
    }
}
