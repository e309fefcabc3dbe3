/*
 * Passes the string parameter straight to the injected
 * DataLinkProfiNetFixedSubModuleDHardwareService and returns its array unchanged, so null or empty
 * results come through exactly as that service gives them.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetFixedSubModuleHardwareService", Type = typeof(IDataLinkProfiNetFixedSubModuleHardwareService))]
    public class DataLinkProfiNetFixedSubModuleHardwareServiceImpl : IDataLinkProfiNetFixedSubModuleHardwareService
    {
        [AppResource("DataLinkProfiNetFixedSubModuleDHardwareService")]
        public IDataLinkProfiNetFixedSubModuleDHardwareService ModuleService;

        public JArray GetModuleList(string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}
