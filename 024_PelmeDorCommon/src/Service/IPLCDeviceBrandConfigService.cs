/*
 * Declares brand config lookups: a parameterless JArray list, and one JToken chosen by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCDeviceBrandConfigService
    {
        JArray GetBrandList();
        JToken GetBrandByValue(string param);
    }
}
