/*
 * Exposes AddCustomCPUByName under /Actuator/CPU and passes its string parameter to the
 * AddCustomCPUByNameActuator service; nothing is returned to the caller.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/CPU")]
    public class AddCustomCPUByNameActuateController
    {
        [AppResource("AddCustomCPUByNameActuator")]
        public IAddCustomCPUByNameActuator CPUService;

        [AppUri("AddCustomCPUByName")]
        public void AddCustomCPUByName([AppParameter] string param)
        {
            this.CPUService.AddCustomCPUByName(param);
        }
    }
}
