/*
 * Business-layer contract that applies an update to a default MQTT publish topic given as a
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDefaultMQTTPUBTopicObserverBusinessService接口定义了更新默认MQTT发布主题的业务服务契约，包括：
     * 1. UpdateTopic(JToken param) - 更新发布主题
     */
    public interface IDefaultMQTTPUBTopicObserverBusinessService
    {
        void UpdateTopic(JToken param);
    }
}
