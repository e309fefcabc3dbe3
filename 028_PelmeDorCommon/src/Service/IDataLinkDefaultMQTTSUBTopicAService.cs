using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTSUBTopicAService接口定义了新增默认MQTT订阅主题的服务契约，包括：
     * 1. AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray) - 新增订阅主题列表
     * 2. AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken) - 新增订阅主题
     */
    public interface IDataLinkDefaultMQTTSUBTopicAService
    {
        /// <summary>
        /// The topic array and the template array are passed separately.
        /// </summary>
        void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray);
        /// <summary>
        /// The single add also takes a template and returns a string.
        /// </summary>
        string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken);
    }
}
