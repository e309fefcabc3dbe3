using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// Shares its route prefix with the other Sytavik MQTT controllers, so each URI under it must
    /// be unique.
    /// </summary>
    [AppController("/Actuator/MQTT/Sytavik")]
    public class UpdateSytavikMQTTVariableActuateController
    {
        [AppResource("UpdateSytavikMQTTVariableActuator")]
        public IUpdateSytavikMQTTVariableActuator VariableService;

        /// <summary>
        /// Passes the JSON on unchanged and returns nothing to the caller.
        /// </summary>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}
