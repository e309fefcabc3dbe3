/*
 * Declares a parameterless time zone list and a lookup of one zone by value.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface ITimeZoneConfigService
    {
        JArray GetTimeZoneList();
        JToken GetTimeZoneByValue(string param);
    }
}
