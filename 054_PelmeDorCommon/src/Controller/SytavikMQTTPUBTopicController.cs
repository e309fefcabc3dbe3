/*
 * Serves the Sytavik MQTT publish topics under /MQTT/Sytavik/PUB. Adding a topic takes a JSON
 * token and returns the service's string result; deletion, single lookup and listing each take a
 * string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 数据库模块: the Sytavik MQTT publish topics. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/MQTT/Sytavik/PUB")]
    public class SytavikMQTTPUBTopicController
    {
        [AppResource("SytavikMQTTPUBTopicService")]
        public ISytavikMQTTPUBTopicService Service;

        /// <summary>
        /// The route set has no update, unlike the SUB and System topic controllers; a changed
        /// topic can only be deleted and added again.
        /// </summary>
        [AppUri("AddTopic")]
        public string AddTopic([AppParameter] JToken param)
        {
            return Service.AddTopic(param);
        }

        [AppUri("DeleteTopic")]
        public void DeleteTopic([AppParameter] string param)
        {
            Service.DeleteTopic(param);
        }

        [AppUri("GetTopic")]
        public JToken GetTopic([AppParameter] string param)
        {
            return Service.GetTopic(param);
        }

        /// <summary>
        /// The string parameter reaches the service unchanged, so the service alone decides how it
        /// narrows the list.
        /// </summary>
        [AppUri("GetTopicList")]
        public JArray GetTopicList([AppParameter] string param)
        {
            return Service.GetTopicList(param);
        }
    }
}
