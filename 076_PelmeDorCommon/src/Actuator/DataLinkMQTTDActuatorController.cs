/*
 * Maps AddMQTT under /Actuator/MQTT to the DataLinkMQTTDActuator resource. The JSON parameter and
 * the returned string pass through without any checks.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    ///     MQTT入口控制器
    /// </summary>
    [AppController("/Actuator/MQTT")]
    public class DataLinkMQTTDActuatorController
    {
        [AppResource("DataLinkMQTTDActuator")]
        public IDataLinkMQTTDActuator MQTTService;

        [AppUri("AddMQTT")]
        public string AddMQTT([AppParameter] JToken param)
        {
            return MQTTService.AddMQTT(param);
        }
    }
}
