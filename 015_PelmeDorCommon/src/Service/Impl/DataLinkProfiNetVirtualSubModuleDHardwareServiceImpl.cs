/*
 * Expands one submodule token into one copy per sub-slot. The token's FixedInSubSlots string is
 * sent to the /Config/Project/GSD/GetSlotList request. For each slot returned, a deep copy of the
 * token gets PositionName set to that slot's Name. Without FixedInSubSlots, or when the request
 * fails or returns no slots, the method returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualSubModuleDHardwareService", Type = typeof(IDataLinkProfiNetVirtualSubModuleDHardwareService))]
    public class DataLinkProfiNetVirtualSubModuleDHardwareServiceImpl : IDataLinkProfiNetVirtualSubModuleDHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetModuleList(JToken param)
        {
            log.Debug("获取PROFINET虚拟子模块列表...");
            JArray moduleJArray = null;
            string fixedInSubSlotsStr = param.Value<string>("FixedInSubSlots");
            if (!string.IsNullOrEmpty(fixedInSubSlotsStr))
            {
                log.Debug("调用配置模块获取GSD子槽号列表");
                JArray slotJArray = null;
                ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList", fixedInSubSlotsStr)
                    .Success((object slotListObject) =>
                    {
                        log.Debug("配置模块成功获取GSD子槽号列表");
                        slotJArray = slotListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取GSD子槽号列表");
                    })
                    .Request();
                // The result array is created only when slots exist. Otherwise moduleJArray stays
                // null, and the final check returns null.
                if (slotJArray != null && slotJArray.Count > 0)
                {
                    moduleJArray = new JArray();
                    foreach (JToken slotJToken in slotJArray)
                    {
                        string positionNameStr = slotJToken.Value<string>("Name");
                        // Each slot needs its own clone. For example, three slots in the reply
                        // yield three tokens that are identical except for PositionName.
                        JToken moduleJToken = param.DeepClone();
                        moduleJToken["PositionName"] = positionNameStr;
                        moduleJArray.Add(moduleJToken);
                    }
                }
            }

            log.Debug("获取完成");
            if (moduleJArray != null && moduleJArray.Count > 0) return moduleJArray;
            return null;
        }
    }
}
