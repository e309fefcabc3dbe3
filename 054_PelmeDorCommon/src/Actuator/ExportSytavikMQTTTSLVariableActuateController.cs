/*
 * Exposes ExportVariableList under the /Actuator/MQTT/Sytavik prefix and passes the JSON parameter
 * unchanged to the injected export actuator. It returns nothing, so the outcome stays with the
 * actuator.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// Routes export requests under the shared Sytavik MQTT prefix.
    /// </summary>
    [AppController("/Actuator/MQTT/Sytavik")]
    public class ExportSytavikMQTTTSLVariableActuateController
    {
        [AppResource("ExportSytavikMQTTTSLVariableActuator")]
        public IExportSytavikMQTTTSLVariableActuator VariableService;

        [AppUri("ExportVariableList")]
        public void ExportVariableList([AppParameter] JToken param)
        {
            VariableService.ExportVariableList(param);
        }
    }
}
