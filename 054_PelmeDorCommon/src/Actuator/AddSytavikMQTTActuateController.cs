using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// Routes the AddMQTT request under /Actuator/MQTT/Sytavik straight to the actuator and
    /// returns its result unchanged.
    /// </summary>
    [AppController("/Actuator/MQTT/Sytavik")]
    public class AddSytavikMQTTActuateController
    {
        [AppResource("AddSytavikMQTTActuator")]
        public IAddSytavikMQTTActuator MQTTService = null;

        [AppUri("AddMQTT")]
        public string AddMQTT([AppParameter] Newtonsoft.Json.Linq.JToken param)
        {
            return MQTTService.AddMQTT(param);
        }
    }
}
