/*
 * Declares one lookup that takes a string key and returns a single JToken.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTProtocolBuilder
    {
        JToken GetProtocolByParentId(string param);

    }
}
