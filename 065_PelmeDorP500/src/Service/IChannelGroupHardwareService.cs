/*
 * Reads groups: the full list with no argument, or one group by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelGroupHardwareService
    {
        JArray GetGroupList();
        JToken GetGroup(string param);
    }
}
