/*
 * Contract that looks up one default MQTT publish topic by a string key and returns it as a
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTPUBTopicHelper接口定义了检索默认MQTT发布主题的服务契约，包括：
     * 1. GetTopic(string param) - 检索默认MQTT发布主题
     */
    public interface IDataLinkDefaultMQTTPUBTopicHelper
    {
        JToken GetTopic(string param);
    }
}
