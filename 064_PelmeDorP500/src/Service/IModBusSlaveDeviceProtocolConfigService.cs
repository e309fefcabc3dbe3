/*
 * Contract returning the full protocol list or one protocol looked up by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IModBusSlaveDeviceProtocolConfigService
    {
        JArray GetProtocolList();
        JToken GetProtocolByValue(string param);
    }
}
