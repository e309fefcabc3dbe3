/*
 * Passes the JSON token of an UpdateCPU request to the injected service. The /Business/CPU path is
 * shared with other controllers that use different URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/CPU")]
    public class TransportCPUABusinessController
    {

        [AppResource("TransportCPUABusinessService")]
        public ITransportCPUABusinessService CPUService;

        [AppUri("UpdateCPU")]
        public void UpdateCPU([AppParameter] JToken param)
        {
            CPUService.UpdateCPU(param);
        }

    }

}
