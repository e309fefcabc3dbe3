/*
 * Contract building a JArray of normal topics from a JSON parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface ISytavikMQTTNormalTopicBuilderB
    {
        JArray GetTopicList(JToken param);
    }
}
