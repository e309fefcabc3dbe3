/*
 * Declares device-type config lookups: a JArray list for a string, and one JToken for a JToken
 * argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCDeviceTypeConfigService
    {
        JArray GetDeviceTypeList(string param);
        JToken GetDeviceTypeByName(JToken param);
    }
}
