/*
 * Maps the Sytavik MQTT variable operations onto URIs under /MQTT/Sytavik, with each method
 * forwarding its parameter to the variable service and returning its result unchanged. The
 * server-client path /MQTT/Sytavik/GetVariableList, which the publish variable builder requests,
 * is this prefix joined with GetVariableList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/MQTT/Sytavik")]
    public class SytavikMQTTVariableController
    {

        [AppResource("SytavikMQTTVariableService")]
        public ISytavikMQTTVariableService VariableService;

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
        /// Like AddVariable and UpdateVariable, this takes a JSON token rather than a string and
        /// hands it to the service as received.
        /// </summary>
        [AppUri("GetVariableListByIOType")]
        public JArray GetVariableListByIOType([AppParameter] JToken param)
        {
            return VariableService.GetVariableListByIOType(param);
        }

        /// <summary>
        /// Returns the service's count as a plain int.
        /// </summary>
        [AppUri("GetVariableCount")]
        public int GetVariableCount([AppParameter] string param)
        {
            return VariableService.GetVariableCount(param);
        }

    }
}
