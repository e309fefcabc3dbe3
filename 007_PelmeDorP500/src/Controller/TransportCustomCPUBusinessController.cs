/*
 * Serves UpdateCPU under /Business/CPU/Custom and passes its JSON parameter to the
 * TransportCustomCPUBusinessService resource, returning nothing to the caller.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Business/CPU/Custom")]
    public class TransportCustomCPUBusinessController
    {
        [AppResource("TransportCustomCPUBusinessService")]
        public ITransportCustomCPUBusinessService CPUService;

        [AppUri("UpdateCPU")]
        public void UpdateCPU([AppParameter] JToken param)
        {
            this.CPUService.UpdateCPU(param);
        }
    }
}
