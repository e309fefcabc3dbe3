/*
 * Declares a list call that takes a JToken and a per-item call that takes one topic JToken plus
 * string arguments.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;


namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTSUBTopicBuilderA
    {
        JArray GetTopicList(JToken param);
        JToken GetTopic(JToken topicJToken, List<string> argumentList);

    }
}
