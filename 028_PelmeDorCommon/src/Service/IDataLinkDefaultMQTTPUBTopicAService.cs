/*
 * Service contract that adds one default MQTT publish topic from a request token and a topic
 * token, and hands back a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTPUBTopicAService接口定义了新增默认MQTT发布主题的服务契约，包括：
     * 1. AddTopic(JToken addTopicParam, JToken topicJToken) - 新增发布主题，返回字符串结果
     */
    public interface IDataLinkDefaultMQTTPUBTopicAService
    {
        string AddTopic(JToken addTopicParam,JToken topicJToken);
    }
}
