/*
 * Declares listing all channel groups as an array and finding one by name.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface IChannelGroupHardwareReader
    {
        JArray GetGroupList();
        JToken GetGroupByName(string param);
    }
}
