/*
 * Builds the physical submodule list for one parameter by joining two sources, each taken from its
 * own injected service: fixed submodules first, then used submodules. Every entry is deep-copied
 * into a fresh array. An empty combined list is returned as null rather than as an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalSubModuleHardwareService", Type = typeof(IDataLinkProfiNetPhysicalSubModuleHardwareService))]
    public class DataLinkProfiNetPhysicalSubModuleHardwareServiceImpl : IDataLinkProfiNetPhysicalSubModuleHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetFixedSubModuleDHardwareService")]
        public IDataLinkProfiNetFixedSubModuleDHardwareService FixedModuleService;
        [AppResource("DataLinkProfiNetUsedSubModuleDHardwareService")]
        public IDataLinkProfiNetUsedSubModuleDHardwareService UsedModuleService;

        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET物理子模块列表...");
            JArray moduleJArray = new JArray();
            JArray fixedModuleJArray = FixedModuleService.GetModuleList(param);
            if (fixedModuleJArray != null && fixedModuleJArray.Count > 0)
            {
                // Fixed entries are appended before used entries, so they always come first in the
                // result.
                foreach (JToken fixedModuleJToken in fixedModuleJArray)
                {
                    // The clone keeps the result separate from the arrays the services returned,
                    // so later edits to either side do not reach the other.
                    JToken protoFixedModuleJToken = fixedModuleJToken.DeepClone();
                    moduleJArray.Add(protoFixedModuleJToken);
                }
            }
            JArray usedModuleJArray = UsedModuleService.GetModuleList(param);
            if (usedModuleJArray != null && usedModuleJArray.Count > 0)
            {
                foreach (JToken usedModuleJToken in usedModuleJArray)
                {
                    JToken protoUsedModuleJToken = usedModuleJToken.DeepClone();
                    moduleJArray.Add(protoUsedModuleJToken);
                }
            }
            log.Debug("获取完成");
            // For example, zero fixed entries and zero used entries give null, not an empty array;
            // one fixed and two used entries give an array of three.
            if (moduleJArray != null && moduleJArray.Count > 0) return moduleJArray;
            return null;
        }
    }
}
