/*
 * Forwards the string parameter to the injected DataLinkProfiNetUsedSubModuleDHardwareService and
 * returns its array as it is, so this layer adds no filtering, copying or null handling of its
 * own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetUsedSubModuleHardwareService", Type=typeof(IDataLinkProfiNetUsedSubModuleHardwareService))]
    public class DataLinkProfiNetUsedSubModuleHardwareServiceImpl : IDataLinkProfiNetUsedSubModuleHardwareService
    {
        [AppResource("DataLinkProfiNetUsedSubModuleDHardwareService")]
        public IDataLinkProfiNetUsedSubModuleDHardwareService ModuleService;

        public JArray GetModuleList(string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}
