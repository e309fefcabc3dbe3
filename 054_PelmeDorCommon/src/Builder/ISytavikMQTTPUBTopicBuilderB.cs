/*
 * Contract that lists PUB topics as a JArray, and builds one topic from a topic token and string
 * arguments.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTPUBTopicBuilderB
    {
        JArray GetTopicList(JToken param);
        JToken GetTopic(JToken topicJToken, List<string> argumentList);
    }
}
