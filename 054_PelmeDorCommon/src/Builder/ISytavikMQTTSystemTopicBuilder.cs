/*
 * Declares a list call that takes a JToken and a per-topic call that takes one JToken plus a list
 * of string arguments.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTSystemTopicBuilder
    {
        JArray GetTopicList(JToken param);
        JToken GetTopic(JToken topicJToken, List<string> argumentList);

    }
}
