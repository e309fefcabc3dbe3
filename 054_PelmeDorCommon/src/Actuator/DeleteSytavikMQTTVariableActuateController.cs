/*
 * Exposes DeleteVariable under /Actuator/MQTT/Sytavik; the string parameter is passed unchanged to
 * the injected variable actuator, and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/MQTT/Sytavik")]
    public class DeleteSytavikMQTTVariableActuateController
    {
        [AppResource("DeleteSytavikMQTTVariableActuator")]
        public IDeleteSytavikMQTTVariableActuator VariableService = null;


        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
}
