/*
 * Serves the Sytavik MQTT system topics under /MQTT/Sytavik/System. It has the same five routes as
 * the subscribe-topic controller, each passed directly to its own service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 数据库模块: the Sytavik MQTT system topics. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/MQTT/Sytavik/System")]
    public class SytavikMQTTSystemTopicController
    {
        [AppResource("SytavikMQTTSystemTopicService")]
        public ISytavikMQTTSystemTopicService Service;

        /// <summary>
        /// The new topic is given as a JSON token; the string the service returns is handed back
        /// unchanged.
        /// </summary>
        [AppUri("AddTopic")]
        public string AddTopic([AppParameter] JToken param)
        {
            return Service.AddTopic(param);
        }

        /// <summary>
        /// Updates take the whole topic as a JSON token, so the service reads any identifying field
        /// from inside it.
        /// </summary>
        [AppUri("UpdateTopic")]
        public void UpdateTopic([AppParameter] JToken param)
        {
            Service.UpdateTopic(param);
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
        /// The string parameter reaches the service unchanged and the service decides how it
        /// narrows the list.
        /// </summary>
        [AppUri("GetTopicList")]
        public JArray GetTopicList([AppParameter] string param)
        {
            return Service.GetTopicList(param);
        }
    }
}
