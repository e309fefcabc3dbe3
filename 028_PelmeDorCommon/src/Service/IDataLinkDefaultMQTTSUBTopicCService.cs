using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTSUBTopicCService接口定义了添加和删除默认MQTT订阅主题列表的服务契约，包括：
     * 1. AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray) - 添加订阅主题列表
     * 2. DeleteTopicList(string param) - 删除订阅主题列表
     */
    public interface IDataLinkDefaultMQTTSUBTopicCService
    {
        /// <summary>
        /// Takes separate arrays for the topics and their templates.
        /// </summary>
        void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray);
        /// <summary>
        /// The list delete takes a single string.
        /// </summary>
        void DeleteTopicList(string param);
    }
}
