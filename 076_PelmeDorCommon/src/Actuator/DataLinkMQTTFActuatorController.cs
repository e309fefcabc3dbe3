/*
 * Maps DeleteMQTT under /Actuator/MQTT to the DataLinkMQTTFActuator resource. It forwards the
 * string parameter as is, and the call returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    ///     MQTT入口控制器
    /// </summary>
    [AppController("/Actuator/MQTT")]
    public class DataLinkMQTTFActuatorController
    {
        [AppResource("DataLinkMQTTFActuator")]
        public IDataLinkMQTTFActuator MQTTService;

        [AppUri("DeleteMQTT")]
        public void DeleteMQTT([AppParameter] string param)
        {
            MQTTService.DeleteMQTT(param);
        }
    }
}
