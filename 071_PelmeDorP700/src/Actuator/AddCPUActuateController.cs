/*
 * Exposes an add-CPU endpoint under the /Actuator/CPU controller path and hands the request's
 * string parameter unchanged to the injected CPU actuator.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/CPU")]
    public class AddCPUActuateController
    {
        [AppResource("AddCPUActuator")]
        public IAddCPUActuator CPUActuator;

        [AppUri("AddCPUByName")]
        public void AddCPUByName([AppParameter]string param)
        {
            this.CPUActuator.AddCPUByName(param);
        }
    }
}
