/*
 * Declares a parameterless time mode list and a lookup of one mode by value.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface ITimeModeConfigService
    {
        JArray GetTimeModeList();
        JToken GetTimeModeByValue(string param);
    }
}
