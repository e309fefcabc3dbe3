/*
 * Exposes AddVariable under /Actuator/MQTT/Sytavik and hands the JSON parameter straight to the
 * injected variable actuator, returning its string result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/MQTT/Sytavik")]
    public class AddSytavikMQTTVariableActuateController
    {

        [AppResource("AddSytavikMQTTVariableActuator")]
        public IAddSytavikMQTTVariableActuator VariableService = null;

        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] Newtonsoft.Json.Linq.JToken param)
        {
            return VariableService.AddVariable(param);
        }
    }
}
