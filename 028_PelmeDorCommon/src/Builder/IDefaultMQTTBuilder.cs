/*
 * Contract that builds an MQTT JToken from a parameter token describing its type template.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDefaultMQTTBuilder
    {
        //根据mqtt类型模板构建MQTT
        JToken GetMQTT(JToken param);
    }
}
