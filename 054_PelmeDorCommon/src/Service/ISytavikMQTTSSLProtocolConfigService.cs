/*
 * Declares a parameterless list call and a lookup by a string value.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTSSLProtocolConfigService
    {
        JArray GetProtocolList();
        JToken GetProtocolByValue(string param);
    }
}
