/*
 * Exposes updating a controller device as a business service, passing the JToken unchanged to the
 * injected TransportCPUAService with no checks or return value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "TransportCPUABusinessService", Type = typeof(ITransportCPUABusinessService))]
    public class TransportCPUABusinessServiceImpl : ITransportCPUABusinessService
    {
        [AppResource("TransportCPUAService")]
        public ITransportCPUAService CPUService;

        public void UpdateDevice(JToken param)
        {
            CPUService.UpdateDevice(param);
        }
    }
}
