/*
 * Returns the group list as a JSON array and finds one group by its name string.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Service
{
    public interface IChannelGroupHardwareReader
    {
        JArray GetGroupList();
        JToken GetGroupByName(string param);
    }
}
