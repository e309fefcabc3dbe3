/*
 * Contract returning the full protocol list or one protocol looked up by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceProtocolConfigService
    {
        JArray GetProtocolList();
        JToken GetProtocolByValue(string param);
    }
}
