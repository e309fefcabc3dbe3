/*
 * Same shape as the A variant: a JToken list call and a per-topic call that takes a list of string
 * arguments.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTSUBTopicBuilderB
    {
        JArray GetTopicList(JToken param);
        JToken GetTopic(JToken topicJToken, List<string> argumentList);

    }
}
