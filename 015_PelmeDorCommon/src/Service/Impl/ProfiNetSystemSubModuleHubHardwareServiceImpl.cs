/*
 * Builds the system submodule hub for a parent id string. It asks the interface-submodule and
 * port-submodule services for their lists. Only if at least one list is non-empty does it create a
 * hub object, holding three flags fixed at false, the sub-slot list from the slot service, and
 * whichever submodule lists have entries. When both lists are empty the method returns null, and
 * the slot service is not called.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSystemSubModuleHubHardwareService", Type = typeof(IProfiNetSystemSubModuleHubHardwareService))]
    public class ProfiNetSystemSubModuleHubHardwareServiceImpl : IProfiNetSystemSubModuleHubHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetInterfaceSubModuleBHardwareService")]
        public IDataLinkProfiNetInterfaceSubModuleBHardwareService InterfaceSubModuleService;
        [AppResource("DataLinkProfiNetPortSubModuleHardwareService")]
        public IDataLinkProfiNetPortSubModuleHardwareService PortSubModuleService;
        [AppResource("ProfiNetSubSlotHardwareService")]
        public IProfiNetSubSlotHardwareService SlotService;

        public JToken GetHubByParentId(string param)
        {
            log.Debug("获取PROFINET系统子模块集线器...");
            JToken hubJToken = null;

            JArray interfaceSubModuleJArray = InterfaceSubModuleService.GetModuleList(param);
            JArray portSubModuleJArray = PortSubModuleService.GetModuleList(param);
            // The condition reads "not (no interfaces and no ports)". For example, zero interfaces
            // and two ports still build a hub, with PortSubModuleList but no
            // InterfaceSubModuleList.
            if (!((interfaceSubModuleJArray == null || interfaceSubModuleJArray.Count < 1) && 
                (portSubModuleJArray == null || portSubModuleJArray.Count < 1)))
            {
                hubJToken = new JObject();
                // These three flags start false on every new hub, and nothing here sets them
                // otherwise.
                hubJToken["PrioritizedStartup"] = false;
                hubJToken["UseIECV22LLDPMode"] = false;
                hubJToken["OptionalIODevice"] = false;

                // The sub-slot list is keyed by the same parameter and left out when it is null or
                // empty.
                JArray subSlotJArray = SlotService.GetSlotList(param);
                if (subSlotJArray != null && subSlotJArray.Count > 0)
                {
                    hubJToken["SubSlotList"] = subSlotJArray;
                }

                if (interfaceSubModuleJArray != null && interfaceSubModuleJArray.Count > 0)
                {
                    hubJToken["InterfaceSubModuleList"] = interfaceSubModuleJArray;
                }
                if (portSubModuleJArray != null && portSubModuleJArray.Count > 0)
                {
                    hubJToken["PortSubModuleList"] = portSubModuleJArray;
                }
            }

            log.Debug("获取完成");
            return hubJToken;
        }
    }
}
