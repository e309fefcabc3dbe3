/*
 * Exposes DeleteMQTT under /Actuator/MQTT/Sytavik; the string parameter goes straight to the
 * injected actuator, and nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/MQTT/Sytavik")]
    public class DeleteSytavikMQTTActuateController
    {

        [AppResource("DeleteSytavikMQTTActuator")]
        public IDeleteSytavikMQTTActuator MQTTService = null;


        [AppUri("DeleteMQTT")]
        public void DeleteMQTT([AppParameter] string param)
        {
            MQTTService.DeleteMQTT(param);
        }
    }
}
