/*
 * Contract that applies an update to a default MQTT publish topic given as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDefaultMQTTPUBTopicObserverService接口定义了更新默认MQTT发布主题的服务契约，包括：
     * 1. UpdateTopic(JToken param) - 更新发布主题
     */
    public interface IDefaultMQTTPUBTopicObserverService
    {
        void UpdateTopic(JToken param);
    }
}
