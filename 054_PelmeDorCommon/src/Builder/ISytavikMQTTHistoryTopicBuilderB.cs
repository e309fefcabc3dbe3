/*
 * Contract building a JArray of history topics from a JSON parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTHistoryTopicBuilderB
    {
        JArray GetTopicList(JToken param);
    }
}
