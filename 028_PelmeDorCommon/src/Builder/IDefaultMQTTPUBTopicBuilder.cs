/*
 * Builds default MQTT publish topics: a JArray from one parameter, or one topic from a token plus
 * argument strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDefaultMQTTPUBTopicBuilder
    {
        //构建默认MQTT发布主题列表
        JArray GetTopicList(JToken param);

        //构建默认MQTT发布主题
        JToken GetTopic(JToken topicJToken, List<string> argumentList);
    }
}
