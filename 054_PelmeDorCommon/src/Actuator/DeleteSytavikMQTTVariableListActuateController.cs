/*
 * Exposes DeleteVariableList under /Actuator/MQTT/Sytavik, taking the parameter already bound as a
 * JArray and passing it to the injected list actuator with no return value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/MQTT/Sytavik")]
    public class DeleteSytavikMQTTVariableListActuateController
    {

        [AppResource("DeleteSytavikMQTTVariableListActuator")]
        public IDeleteSytavikMQTTVariableListActuator VariableService = null;

        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] JArray param)
        {
            VariableService.DeleteVariableList(param);
        }
    }
}
