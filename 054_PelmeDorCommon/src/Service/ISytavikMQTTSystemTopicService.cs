/*
 * Declares topic add, update, delete, get and list calls; add and update take JSON, and the others
 * take a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTSystemTopicService
    {
        string AddTopic(JToken param);
        void UpdateTopic(JToken param);
        void DeleteTopic(string param);
        JToken GetTopic(string param);
        JArray GetTopicList(string param);
    }
}
