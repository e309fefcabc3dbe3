using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTPUBTopicBService接口定义了新增和删除默认MQTT发布主题的服务契约，包括：
     * 1. AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray) - 新增发布主题列表
     * 2. AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken) - 新增发布主题
     * 3. DeleteTopicList(string param) - 删除发布主题列表
     * 4. DeleteTopic(JToken param) - 删除发布主题
     */
    public interface IDataLinkDefaultMQTTPUBTopicBService
    {
        /// <summary>
        /// The topic array and the template array are passed separately in the list form.
        /// </summary>
        void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray);
        /// <summary>
        /// The single form also takes a template and returns a string.
        /// </summary>
        string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken);
        /// <summary>
        /// The list delete takes a string, while the single delete takes a JToken.
        /// </summary>
        void DeleteTopicList(string param);
        void DeleteTopic(JToken param) ;
    }
}
