/*
 * Declares device-type config lookups: a parameterless JArray list, and one JToken chosen by a
 * string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMitsubishiPLCDeviceTypeConfigService
    {
        JArray GetDeviceTypeList();
        JToken GetDeviceTypeByName(string param);
    }
}
