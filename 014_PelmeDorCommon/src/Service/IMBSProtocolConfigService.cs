/*
 * Declares listing the protocols, plus a lookup of one protocol by a value string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSProtocolConfigService
    {
        JArray GetProtocolList();

        JToken GetProtocolByValue(string param);
    }
}
