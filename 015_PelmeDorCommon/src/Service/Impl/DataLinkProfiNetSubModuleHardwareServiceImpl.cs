/*
 * Produces the full submodule list for one parameter by joining virtual submodules with physical
 * ones, each from its own injected service. Virtual entries are added first, then physical ones,
 * each as a deep copy. If neither source returns anything, the method returns null instead of an
 * empty array. The physical service itself joins fixed and used submodules, so the overall order
 * is virtual, then fixed, then used.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleHardwareService", Type = typeof(IDataLinkProfiNetSubModuleHardwareService))]
    public class DataLinkProfiNetSubModuleHardwareServiceImpl : IDataLinkProfiNetSubModuleHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetVirtualSubModuleHardwareService")]
        public IDataLinkProfiNetVirtualSubModuleHardwareService VirtualModuleService;

        [AppResource("DataLinkProfiNetPhysicalSubModuleHardwareService")]
        public IDataLinkProfiNetPhysicalSubModuleHardwareService PhysicalModuleService;

        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET子模块列表...");
            JArray moduleJArray = new JArray();
            JArray virtualModuleJArray = VirtualModuleService.GetModuleList(param);
            if (virtualModuleJArray != null && virtualModuleJArray.Count > 0)
            {
                foreach (JToken virtualModuleJToken in virtualModuleJArray)
                {
                    JToken protoVirtualModuleJToken = virtualModuleJToken.DeepClone();
                    moduleJArray.Add(protoVirtualModuleJToken);
                }
            }
            JArray physicalModuleJArray = PhysicalModuleService.GetModuleList(param);
            // A null or empty physical list is skipped without affecting the virtual entries
            // already collected.
            if (physicalModuleJArray != null && physicalModuleJArray.Count > 0)
            {
                foreach (JToken physicalModuleJToken in physicalModuleJArray)
                {
                    JToken protoPhysicalModuleJToken = physicalModuleJToken.DeepClone();
                    moduleJArray.Add(protoPhysicalModuleJToken);
                }
            }
            log.Debug("获取完成");
            // Example: two virtual entries and zero physical entries return an array of two.
            if (moduleJArray != null && moduleJArray.Count > 0) return moduleJArray;
            return null;
        }
    }
}
