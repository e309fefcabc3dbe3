/*
 * Exposes an UpdateCPU endpoint under /Business/ProfiNet that takes the request's JSON parameter
 * and hands it unchanged to the injected CPU service; nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class TransportProfiNetCPUBBusinessController
    {
        [AppResource("TransportProfiNetCPUBBusinessService")]
        public ITransportProfiNetCPUBBusinessService CPUService;

        [AppUri("UpdateCPU")]
        public void UpdateCPU([AppParameter]JToken param)
        {
            this.CPUService.UpdateCPU(param);
        }
    }
}
