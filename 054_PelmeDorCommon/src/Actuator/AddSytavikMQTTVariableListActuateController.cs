/*
 * Exposes AddVariableList under /Actuator/MQTT/Sytavik, passing the raw JSON parameter to the
 * injected list actuator and returning the JArray it produces without change.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/MQTT/Sytavik")]
    public class AddSytavikMQTTVariableListActuateController
    {

        [AppResource("AddSytavikMQTTVariableListActuator")]
        public IAddSytavikMQTTVariableListActuator VariableService = null;

        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter] Newtonsoft.Json.Linq.JToken param)
        {
            return VariableService.AddVariableList(param);
        }
    }
}
