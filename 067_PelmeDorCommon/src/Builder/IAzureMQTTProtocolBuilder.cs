/*
 * Declares a lookup of an Azure MQTT protocol by its parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IAzureMQTTProtocolBuilder
    {
        JToken GetProtocolByParentId(string param);
    }
}
