/*
 * Exposes deleting a device as a business service, handing the string parameter unchanged to the
 * injected DataLinkCPUBBService, with nothing checked or returned here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkCPUBBBusinessService", Type = typeof(IDataLinkCPUBBBusinessService))]
    public class DataLinkCPUBBBusinessServiceImpl : IDataLinkCPUBBBusinessService
    {
        [AppResource("DataLinkCPUBBService")]
        public IDataLinkCPUBBService CPUService;

        public void DeleteDevice(string param)
        {
            CPUService.DeleteDevice(param);
        }
    }
}
