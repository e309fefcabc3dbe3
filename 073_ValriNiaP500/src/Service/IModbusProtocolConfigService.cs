/*
 * Declares a parameterless protocol list and a lookup of one protocol by value.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface IModbusProtocolConfigService
    {
        JArray GetProtocolList();
        JToken GetProtocolByValue(string param);
    }
}
