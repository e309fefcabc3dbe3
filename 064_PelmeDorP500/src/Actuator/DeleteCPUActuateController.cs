/*
 * Handles the DeleteCPU request on the CPU controller path by passing its string parameter,
 * unchanged, to the injected delete actuator.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/CPU")]
    public class DeleteCPUActuateController
    {
        [AppResource("DeleteCPUActuator")]
        public IDeleteCPUActuator CPUActuator;

        [AppUri("DeleteCPU")]
        public void DeleteCPU([AppParameter] string param)
        {
            this.CPUActuator.DeleteCPU(param);
        }
    }
}
