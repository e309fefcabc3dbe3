/*
 * Exposes ImportVariableList under the /Actuator/MQTT/Sytavik prefix. It forwards the JSON
 * parameter to the injected import actuator and returns that actuator's JToken result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// Routes import requests under the shared Sytavik MQTT prefix.
    /// </summary>
    [AppController("/Actuator/MQTT/Sytavik")]
    public class ImportSytavikMQTTTSLVariableActuateController
    {
        [AppResource("ImportSytavikMQTTTSLVariableActuator")]
        public IImportSytavikMQTTTSLVariableActuator VariableService;

        [AppUri("ImportVariableList")]
        public JToken ImportVariableList([AppParameter] JToken param)
        {
            return VariableService.ImportVariableList(param);
        }
    }
}
