/*
 * Declares topic add, delete, get and list calls; add takes JSON and returns a string, and the
 * rest are keyed by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTPUBTopicService
    {
        string AddTopic(JToken param);
        void DeleteTopic(string param);
        JToken GetTopic(string param);
        JArray GetTopicList(string param);
    }
}
