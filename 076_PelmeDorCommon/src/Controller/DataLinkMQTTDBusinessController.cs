/*
 * Exposes AddMQTT under /Business/MQTT. It forwards the JSON parameter to the
 * DataLinkMQTTDBusinessService resource and returns its string result, with no checks made in this
 * class.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    ///     MQTT入口控制器
    /// </summary>
    [AppController("/Business/MQTT")]
    public class DataLinkMQTTDBusinessController
    {
        [AppResource("DataLinkMQTTDBusinessService")]
        public IDataLinkMQTTDBusinessService MQTTService;

        [AppUri("AddMQTT")]
        public string AddMQTT([AppParameter] JToken param)
        {
            return MQTTService.AddMQTT(param);
        }
    }
}
