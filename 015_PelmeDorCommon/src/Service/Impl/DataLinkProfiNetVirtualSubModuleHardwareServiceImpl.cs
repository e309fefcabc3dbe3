/*
 * Assembles the virtual submodule list in three stages, chained per module. The C service fetches
 * the project's GSD submodules for the string parameter. Each one goes through the B service,
 * which tags it as virtual and adds its groups. The D service then expands each tagged module into
 * one copy per sub-slot. All expanded copies are joined into one array, so a GSD submodule spread
 * over three sub-slots adds three entries.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualSubModuleHardwareService", Type = typeof(IDataLinkProfiNetVirtualSubModuleHardwareService))]
    public class DataLinkProfiNetVirtualSubModuleHardwareServiceImpl : IDataLinkProfiNetVirtualSubModuleHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetVirtualSubModuleBHardwareService")]
        public IDataLinkProfiNetVirtualSubModuleBHardwareService ModuleBService;
        [AppResource("DataLinkProfiNetVirtualSubModuleCHardwareService")]
        public IDataLinkProfiNetVirtualSubModuleCHardwareService ModuleCService;
        [AppResource("DataLinkProfiNetVirtualSubModuleDHardwareService")]
        public IDataLinkProfiNetVirtualSubModuleDHardwareService ModuleDService;

        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET虚拟子模块列表...");
            JArray moduleJArray = null;
            JArray tmpVirtualModuleJArray = ModuleCService.GetModuleList(param);
            if (tmpVirtualModuleJArray != null && tmpVirtualModuleJArray.Count > 0)
            {
                moduleJArray = new JArray();
                foreach (JToken tmpVirtualModuleJToken in tmpVirtualModuleJArray)
                {
                    JToken tmpModuleJToken = ModuleBService.GetModule(tmpVirtualModuleJToken);
                    // A module for which B returns null, or for which D finds no slots,
                    // contributes nothing, while the other modules are still added.
                    if (tmpModuleJToken != null)
                    {
                        JArray tmpModuleJArray = ModuleDService.GetModuleList(tmpModuleJToken);
                        if (tmpModuleJArray != null && tmpModuleJArray.Count > 0)
                        {
                            foreach (JToken tmpProtoModuleJToken in tmpModuleJArray)
                            {
                                var protoModuleJToken = tmpProtoModuleJToken.DeepClone();
                                moduleJArray.Add(protoModuleJToken);
                            }
                        }
                    }
                }
            }

            log.Debug("获取完成");
            // An empty outcome, including when C returns nothing, gives null instead of an empty
            // array.
            if (moduleJArray != null && moduleJArray.Count > 0) return moduleJArray;
            return null;
        }
    }
}
