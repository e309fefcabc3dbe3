using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// Mounted under the System sub-path, separate from the other Sytavik actuator controllers.
    /// </summary>
    [AppController("/Actuator/MQTT/Sytavik/System")]
    public class UpdateSytavikMQTTSystemVariableListActuateController
    {
        [AppResource("UpdateSytavikMQTTSystemVariableListActuator")]
        public IUpdateSytavikMQTTSystemVariableListActuator VariableService = null;
        /// <summary>
        /// The whole token is passed to the actuator unchanged, and the call returns nothing.
        /// </summary>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] Newtonsoft.Json.Linq.JToken param)
        {
            VariableService.UpdateVariableList(param);
        }


    }
}
