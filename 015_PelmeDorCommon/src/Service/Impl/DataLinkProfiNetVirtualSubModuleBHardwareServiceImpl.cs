/*
 * Builds one virtual submodule in two steps. The virtual-submodule A service tags a copy of the
 * input as virtual with a default sub-slot. The general submodule A service then adds variable and
 * argument groups keyed by the token's Id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualSubModuleBHardwareService", Type = typeof(IDataLinkProfiNetVirtualSubModuleBHardwareService))]
    public class DataLinkProfiNetVirtualSubModuleBHardwareServiceImpl : IDataLinkProfiNetVirtualSubModuleBHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetSubModuleAHardwareService")]
        public IDataLinkProfiNetSubModuleAHardwareService ModuleService;
        [AppResource("DataLinkProfiNetVirtualSubModuleAHardwareService")]
        public IDataLinkProfiNetVirtualSubModuleAHardwareService VirtualModuleService;

        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET虚拟子模块...");
            JToken moduleJToken = null;
            JToken tmpVirtualModuleJToken = VirtualModuleService.GetModule(param);
            // When the tagging step returns null, the group lookup is skipped and null is
            // returned.
            if (tmpVirtualModuleJToken != null)
            {
                moduleJToken = ModuleService.GetModule(tmpVirtualModuleJToken);
            }

            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
