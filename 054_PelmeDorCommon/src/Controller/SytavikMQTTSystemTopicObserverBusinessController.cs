using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 业务模块: renames of the global variable groups of system topics. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Business/Observer/MQTT/Sytavik/System")]
    public class SytavikMQTTSystemTopicObserverBusinessController
    {
        [AppResource("SytavikMQTTSystemTopicObserverBusinessService")]
        public ISytavikMQTTSystemTopicObserverBusinessService Service;

        [AppUri("UpdateTopic")]
        public void UpdateTopic([AppParameter] JToken param)
        {
            Service.UpdateTopic(param);
        }
    }
}
