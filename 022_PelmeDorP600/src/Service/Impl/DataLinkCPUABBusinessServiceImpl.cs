/*
 * Exposes adding a controller device by name as a business service, handing the name unchanged to
 * the injected DataLinkCPUABService and returning that service's string result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkCPUABBusinessService", Type = typeof(IDataLinkCPUABBusinessService))]
    public class DataLinkCPUABBusinessServiceImpl : IDataLinkCPUABBusinessService
    {
        [AppResource("DataLinkCPUABService")]
        public IDataLinkCPUABService CPUService;

        public string AddDeviceByName(string param)
        {
            return CPUService.AddDeviceByName(param);
        }
    }
}
