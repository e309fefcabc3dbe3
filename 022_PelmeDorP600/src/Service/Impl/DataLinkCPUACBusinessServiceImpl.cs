/*
 * Exposes adding a remote controller device as a business service, passing the JToken unchanged to
 * the injected DataLinkCPUACService and returning its string result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkCPUACBusinessService", Type = typeof(IDataLinkCPUACBusinessService))]
    public class DataLinkCPUACBusinessServiceImpl : IDataLinkCPUACBusinessService
    {
        [AppResource]
        public IDataLinkCPUACService CPUService;

        public string AddRemoteDevice(JToken param)
        {
            return CPUService.AddRemoteDevice(param);
        }
    }
}
