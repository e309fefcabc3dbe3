/*
 * Exposes UpdateVariableList under the shared Sytavik prefix. The parameter is typed JArray, so it
 * must be a JSON array before it is passed to the injected actuator.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/MQTT/Sytavik")]
    public class UpdateSytavikMQTTVariableListActuateController
    {
        [AppResource("UpdateSytavikMQTTVariableListActuator")]
        public IUpdateSytavikMQTTVariableListActuator VariableService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JArray param)
        {
            VariableService.UpdateVariableList(param);
        }
    }
}
