/*
 * Contract yielding an MQTT description as a JSON token, taking no input.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTBuidlerB
    {
        JToken GetMQTT();
    }
}
