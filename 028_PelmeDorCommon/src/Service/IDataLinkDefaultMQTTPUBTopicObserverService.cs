/*
 * Contract that applies an update to a default MQTT publish topic described by a JToken, returning
 * nothing to the caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTPUBTopicObserverService接口定义了更新默认MQTT发布主题的服务契约，包括：
     * 1. UpdateTopic(JToken param) - 更新发布主题，没有返回结果
     */
    public interface IDataLinkDefaultMQTTPUBTopicObserverService
    {
        void UpdateTopic(JToken param);
    }
}
