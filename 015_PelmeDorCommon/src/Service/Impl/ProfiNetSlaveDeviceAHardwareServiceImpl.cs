/*
 * Builds a full slave device description from a raw GSD device entry. GetDevice copies the entry
 * and adds TGSDId and FileId. It then uses the entry's Id to fetch a data-length preset, a system
 * submodule hub, a virtual submodule list and a module list from four injected services. Each part
 * is attached only when it has content.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveDeviceAHardwareService", Type = typeof(IProfiNetSlaveDeviceAHardwareService))]
    public class ProfiNetSlaveDeviceAHardwareServiceImpl : IProfiNetSlaveDeviceAHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProfiNetDataLengthPresetHardwareService")]
        public IProfiNetDataLengthPresetHardwareService PresetService;

        [AppResource("ProfiNetSystemSubModuleHubHardwareService")]
        public IProfiNetSystemSubModuleHubHardwareService SystemSubModuleHubService;

        [AppResource("DataLinkProfiNetVirtualSubModuleHardwareService")]
        public IDataLinkProfiNetVirtualSubModuleHardwareService SubModuleService;

        [AppResource("DataLinkProfiNetModuleHardwareService")]
        public IDataLinkProfiNetModuleHardwareService ModuleService;

        public JToken GetDevice(JToken param)
        {
            log.Debug("获取PROFINET从站设备...");

            // DeepClone leaves param itself unchanged while keeping all of its fields.
            JToken deviceJToken = param.DeepClone();

            String tgsdId = deviceJToken.Value<String>("Id");
            String parentId = deviceJToken.Value<String>("ParentId");
            deviceJToken["TGSDId"] = tgsdId;
            // For example, an entry with Id "d1" and ParentId "f1" gets TGSDId "d1" and FileId
            // "f1".
            deviceJToken["FileId"] = parentId;

            // All four lookups use the same Id. A null or empty result leaves its key absent
            // rather than set to null.
            JToken presetJToken = PresetService.GetPresetByParentId(tgsdId);
            if (presetJToken != null)
            {
                deviceJToken["DataLengthPreset"] = presetJToken;
            }

            JToken hubJToken = SystemSubModuleHubService.GetHubByParentId(tgsdId);
            if (hubJToken != null)
            {
                deviceJToken["SystemSubModuleHub"] = hubJToken;
            }

            JArray subModuleJArray = SubModuleService.GetModuleList(tgsdId);
            if (subModuleJArray != null && subModuleJArray.Count > 0)
            {
                deviceJToken["SubModuleList"] = subModuleJArray;
            }

            JArray moduleJArray = ModuleService.GetModuleList(tgsdId);
            if (moduleJArray != null && moduleJArray.Count > 0)
            {
                deviceJToken["ModuleList"] = moduleJArray;
            }

            log.Debug("获取完成");

            return deviceJToken;
        }
    }
}
