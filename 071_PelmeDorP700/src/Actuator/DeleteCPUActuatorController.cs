/*
 * Routes DeleteCPU under /Actuator/CPU to the injected delete actuator with the string parameter
 * unchanged; the add controller shares this path.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/CPU")]
    public class DeleteCPUActuatorController
    {
        [AppResource("DeleteCPUActuator")]
        public IDeleteCPUActuator CPUActuator;

        [AppUri("DeleteCPU")]
        public void DeleteCPU([AppParameter]string param)
        {
            this.CPUActuator.DeleteCPU(param);
        }
    }
}
