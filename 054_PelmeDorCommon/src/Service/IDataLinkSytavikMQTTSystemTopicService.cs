/*
 * Declares topic add and delete calls: adds take a request token plus topic and template JSON, the
 * single add returns a string, and the deletes take a string or a JToken.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Service
{
    public interface IDataLinkSytavikMQTTSystemTopicService
    {
        void AddTopicList(JToken addTopicListParam, JArray topicJArray, JArray topicTemplateJArray);
        string AddTopic(JToken addTopicParam, JToken topicJToken, JToken topicTemplateJToken);
        void DeleteTopicList(string param);
        void DeleteTopic(JToken param);
    }
}
