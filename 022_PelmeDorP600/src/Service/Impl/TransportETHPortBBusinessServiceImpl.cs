/*
 * Exposes updating the Ethernet port list as a business service, passing the JArray unchanged to
 * the injected TransportETHPortBService with no checks or return value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "TransportETHPortBBusinessService", Type = typeof(ITransportETHPortBBusinessService))]
    public class TransportETHPortBBusinessServiceImpl : ITransportETHPortBBusinessService
    {
        [AppResource("TransportETHPortBService")]
        public ITransportETHPortBService PortService;

        public void UpdatePortList(JArray param)
        {
            PortService.UpdatePortList(param);
        }
    }
}
