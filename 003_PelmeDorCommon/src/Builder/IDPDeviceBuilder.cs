/*
 * Contract for loading devices and filling each with byte-addressed modules.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDPDeviceBuilder
    {
        JArray GetDeviceList(JToken param);

        JToken GetDevice(JToken getDeviceParam, JToken param);
    }
}
