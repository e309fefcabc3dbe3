/*
 * Maps UpdateDevice under /Business/CPU to TransportCPUABusinessService and passes the JSON token
 * on unchanged; no result goes back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/Business/CPU")]
    public class TransportCPUABusinessController
    {

        [AppResource("TransportCPUABusinessService")]
        public ITransportCPUABusinessService CPUService;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            CPUService.UpdateDevice(param);
        }

    }

}
