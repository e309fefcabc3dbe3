/*
 * Maps the AddMQTTByName call under the /Actuator/MQTT route to the DataLinkMQTTCActuator
 * resource. It passes the JSON parameter through and returns the service's string unchanged, with
 * no checks here.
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
    public class DataLinkMQTTCActoController
    {
        [AppResource("DataLinkMQTTCActuator")]
        public IDataLinkMQTTCActuator MQTTService;

        /// <summary>
        /// 新增端设备
        /// </summary>
        [AppUri("AddMQTTByName")]
        public string AddMQTTByName([AppParameter] JToken param)
        {
            return MQTTService.AddMQTTByName(param);
        }
    }
}
