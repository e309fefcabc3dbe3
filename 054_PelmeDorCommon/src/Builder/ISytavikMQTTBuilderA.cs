/*
 * Contract building an MQTT JSON token from a JSON parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTBuilderA
    {
        JToken GetMQTT(JToken param);
    }
}
