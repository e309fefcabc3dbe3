/*
 * Builds default MQTT subscribe topics: a JArray from one parameter, or one topic from a token
 * plus argument strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDefaultMQTTSUBTopicBuilder
    {
        //构建默认MQTT订阅主题列表
        JArray GetTopicList(JToken param);

        //构建默认MQTT订阅主题
        JToken GetTopic(JToken topicJToken, List<string> argumentList);
    }
}
