/*
 * Expands one GSD submodule reference into one port submodule entry per used subslot.
 * UsedInSubSlots, FileId and SubModuleItemTarget from the reference drive two event-server
 * requests. The port submodule record is looked up under the port path by parent file and GSD id,
 * and the config endpoint turns the subslot string into a slot list. The record then passes
 * through the injected port A service, and the result is cloned once per slot with PositionName
 * set from the slot's Name. Any failed or empty step jumps to Return, giving null instead of an
 * empty array.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET已用端口子模块硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetUsedPortSubModuleCHardwareService", Type = typeof(IDataLinkProfiNetUsedPortSubModuleCHardwareService))]
    public class DataLinkProfiNetUsedPortSubModuleCHardwareServiceImpl : IDataLinkProfiNetUsedPortSubModuleCHardwareService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET已用端口子模块A硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetUsedPortSubModuleAHardwareService")]
        public IDataLinkProfiNetUsedPortSubModuleAHardwareService ModuleService;

        /// <summary>
        /// 获取PROFINET已用端口子模块列表
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET已用端口子模块列表，没有则返回null</returns>
        public JArray GetModuleListByReference(JToken param)
        {
            log.Debug("获取项目的GSD端口子模块列表...");

            JArray moduleJArray = null;
            // Only references that name used subslots are expanded. A missing key reads as null
            // and an empty string is treated the same way, so no request is made for either.
            string usedInSubSlots = param.Value<string>("UsedInSubSlots");
            if (string.IsNullOrEmpty(usedInSubSlots))
            {
                goto Return;
            }
            string fileId = param.Value<string>("FileId");
            string gsdId = param.Value<string>("SubModuleItemTarget");

            log.Debug("调用数据库模块获取项目的GSD端口子模块");
            JToken moduleJToken = null;
            JToken moduleParam = new JObject(); //JSON对象
            moduleParam["ParentId"] = fileId;
            moduleParam["GSDId"] = gsdId;
            // Unlike the plain submodule services, this lookup uses the port path. ParentId and
            // GSDId are sent as they are, and they are null if the reference lacks FileId or
            // SubModuleItemTarget.
            ServerClient.CreateRequest("/Project/GSD/Port/Sub/GetModuleByGSDId", moduleParam)
                .Success((moduleObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD端口子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块");
                })
                .Request();
            if (moduleJToken == null)
            {
                goto Return;
            }

            log.Debug("调用配置模块获取GSD子槽号列表");
            JArray slotJArray = null;
            ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList", usedInSubSlots)
                .Success((slotListObject) =>
                {
                    log.Debug("配置模块成功获取GSD子槽号列表");
                    slotJArray = slotListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取GSD子槽号列表");
                })
                .Request();
            if (slotJArray == null)
            {
                goto Return;
            }

            // An empty slot list would produce no entries, so the method exits here rather than
            // calling the A service.
            if (slotJArray.Count < 1)
            {
                goto Return;
            }

            JToken referenceJToken = ModuleService.GetModule(moduleJToken);
            if (referenceJToken == null)
            {
                goto Return;
            }
            moduleJArray = new JArray();
            foreach (var slotJToken in slotJArray)
            {
                string slotName = slotJToken.Value<string>("Name");
                // Cloning per slot keeps each PositionName separate. With slots named "1", "2" and
                // "3", one port record becomes three entries that differ only in PositionName.
                JToken module = referenceJToken.DeepClone();
                module["PositionName"] = slotName;
                moduleJArray.Add(module);
            }

        Return:
            log.Debug("获取完成");
            return moduleJArray != null && moduleJArray.Count > 0 ? moduleJArray : null;
        }
    }
}
