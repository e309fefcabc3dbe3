/*
 * Exposes updating the COM port list as a business service, passing the JArray unchanged to the
 * injected TransportCOMPortBService with no checks or return value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "TransportCOMPortBBusinessService", Type = typeof(ITransportCOMPortBBusinessService))]
    public class TransportCOMPortBBusinessServiceImpl : ITransportCOMPortBBusinessService
    {
        [AppResource("TransportCOMPortBService")]
        public ITransportCOMPortBService PortService;

        public void UpdatePortList(JArray param)
        {
            PortService.UpdatePortList(param);
        }
    }
}
