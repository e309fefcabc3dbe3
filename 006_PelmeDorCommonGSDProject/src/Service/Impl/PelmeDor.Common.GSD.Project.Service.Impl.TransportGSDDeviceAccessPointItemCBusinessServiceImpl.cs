/*
 * Fetches a device access point item for a string parameter from the injected device service and
 * returns its JSON token unchanged. Exceptions from that service pass straight through to the
 * caller.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDDeviceAccessPointItemCBusinessService", Type = typeof(ITransportGSDDeviceAccessPointItemCBusinessService))]
    public class TransportGSDDeviceAccessPointItemCBusinessServiceImpl : ITransportGSDDeviceAccessPointItemCBusinessService
    {
        [AppResource("Project.TransportGSDDeviceAccessPointItemCService")]
        public ITransportGSDDeviceAccessPointItemCService DeviceService;
        
        public JToken GetDevice(string param)
        {
            return DeviceService.GetDevice(param);
        }
    }
}
