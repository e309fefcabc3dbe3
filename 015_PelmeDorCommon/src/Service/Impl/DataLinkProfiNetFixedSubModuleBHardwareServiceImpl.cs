/*
 * Builds a complete fixed submodule in two steps. The fixed-submodule A service first tags a copy
 * of the input as fixed. The general submodule A service then attaches variable and argument
 * groups to that tagged copy.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetFixedSubModuleBHardwareService", Type = typeof(IDataLinkProfiNetFixedSubModuleBHardwareService))]
    public class DataLinkProfiNetFixedSubModuleBHardwareServiceImpl : IDataLinkProfiNetFixedSubModuleBHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetSubModuleAHardwareService")]
        public IDataLinkProfiNetSubModuleAHardwareService ModuleService;
        [AppResource("DataLinkProfiNetFixedSubModuleAHardwareService")]
        public IDataLinkProfiNetFixedSubModuleAHardwareService FixedModuleService;

        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET固定子模块...");
            JToken moduleJToken = null;
            JToken tmpFixedModuleJToken = FixedModuleService.GetModule(param);
            // If the first step yields null, the second step is skipped and GetModule returns
            // null.
            if (tmpFixedModuleJToken != null)
            {
                moduleJToken = ModuleService.GetModule(tmpFixedModuleJToken);
            }
            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
