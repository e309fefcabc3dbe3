/*
 * Exposes AddCustomCPUIOByName under /Actuator/CPU, the same controller path as the CPU
 * controller, and forwards its JSON parameter to the AddCustomCPUIOByNameActuator service without
 * returning anything.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/CPU")]
    public class AddCustomCPUIOByNameActuateController
    {
        [AppResource("AddCustomCPUIOByNameActuator")]
        public IAddCustomCPUIOByNameActuator CPUService;

        [AppUri("AddCustomCPUIOByName")]
        public void AddCustomCPUByName([AppParameter] JToken param)
        {
            this.CPUService.AddCustomCPUIOByName(param);
        }
    }
}
