/*
 * Handles the AddCPUIOByName request on the CPU controller path by passing its JSON parameter,
 * unchanged, to the injected by-name IO actuator.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/CPU")]
    public class AddCPUIOActuateController
    {
        [AppResource("AddCPUIOByNameActuator")]
        public IAddCPUIOByNameActuator CPUIOService;

        [AppUri("AddCPUIOByName")]
        public void AddCPUIOByName([AppParameter] JToken param)
        {
            this.CPUIOService.AddCPUIOByName(param);
        }
    }
}
