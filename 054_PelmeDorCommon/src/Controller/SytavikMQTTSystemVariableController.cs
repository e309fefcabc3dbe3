/*
 * Exposes the system-variable operations of the Sytavik MQTT service under the
 * /MQTT/Sytavik/System controller path. Each URI method passes its parameter straight to the
 * service and returns whatever the service returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/MQTT/Sytavik/System")]
    public class SytavikMQTTSystemVariableController
    {

        [AppResource("SytavikMQTTSystemVariableService")]
        public ISytavikMQTTSystemVariableService VariableService;

        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] JToken param)
        {
            return VariableService.AddVariable(param);
        }

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        /// <summary>
        /// DeleteVariable and DeleteVariableList each take a single string, and its format is
        /// whatever the service expects.
        /// </summary>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param)
        {
            VariableService.DeleteVariable(param);
        }

        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] string param)
        {
            VariableService.DeleteVariableList(param);
        }

        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter] string param)
        {
            return VariableService.GetVariable(param);
        }

        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter] string param)
        {
            return VariableService.GetVariableList(param);
        }

        /// <summary>
        /// Kept separate from GetVariableList; which variables count as enabled is decided in the
        /// service.
        /// </summary>
        [AppUri("GetEnableVariableList")]
        public JArray GetEnableVariableList([AppParameter] string param)
        {
            return VariableService.GetEnableVariableList(param);
        }



    }
}
