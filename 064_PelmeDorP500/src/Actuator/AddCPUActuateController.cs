/*
 * Handles the AddCPUByName request on the CPU controller path by passing its string parameter,
 * unchanged, to the injected add-CPU actuator.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/CPU")]
    public class AddCPUActuateController
    {
        [AppResource("AddCPUActuator")]
        public IAddCPUActuator CPUActuator;

        [AppUri("AddCPUByName")]
        public void AddCPUByName([AppParameter] string param)
        {
            this.CPUActuator.AddCPUByName(param);
        }
    }
}
