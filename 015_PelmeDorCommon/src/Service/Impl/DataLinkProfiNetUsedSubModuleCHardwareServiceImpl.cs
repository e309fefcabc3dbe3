/*
 * Expands one GSD submodule reference into one used submodule entry per used subslot. The
 * reference's UsedInSubSlots, FileId and SubModuleItemTarget drive two event-server requests: one
 * for the GSD submodule record and one that turns the subslot string into a slot list. The record
 * goes through the used B service, which marks a clone as used and non-fixed and passes it to the
 * submodule A service. That result is cloned once per slot with PositionName taken from the slot's
 * Name. Any failed or empty step goes to Return and yields null.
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
    /// PROFINET已用子模块C硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetUsedSubModuleCHardwareService", Type = typeof(IDataLinkProfiNetUsedSubModuleCHardwareService))]
    public class DataLinkProfiNetUsedSubModuleCHardwareServiceImpl : IDataLinkProfiNetUsedSubModuleCHardwareService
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
        /// PROFINET已用子模块B硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetUsedSubModuleBHardwareService")]
        public IDataLinkProfiNetUsedSubModuleBHardwareService ModuleService;

        /// <summary>
        /// 获取PROFINET已用子模块列表
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET已用子模块列表，没有则返回null</returns>
        public JArray GetModuleListByReference(JToken param)
        {
            log.Debug("获取项目的GSD子模块列表...");

            JArray moduleJArray = null;
            // The fixed C service reads FixedInSubSlots at this point, while this one reads
            // UsedInSubSlots. A reference carrying both keys is expanded by each service for its
            // own key.
            string usedInSubSlots = param.Value<string>("UsedInSubSlots");
            if (string.IsNullOrEmpty(usedInSubSlots))
            {
                goto Return;
            }
            string fileId = param.Value<string>("FileId");
            string gsdId = param.Value<string>("SubModuleItemTarget");

            log.Debug("调用数据库模块获取项目的GSD子模块");
            JToken moduleJToken = null;
            JToken moduleParam = new JObject(); //JSON对象
            moduleParam["ParentId"] = fileId;
            moduleParam["GSDId"] = gsdId;
            // This is the same record lookup as in the fixed C service. A failed request or a
            // non-JToken reply leaves moduleJToken null and ends the method.
            ServerClient.CreateRequest("/Project/GSD/Sub/GetModuleByGSDId", moduleParam)
                .Success((moduleObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD子模块");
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

            if (slotJArray.Count < 1)
            {
                goto Return;
            }

            // A null from the B chain leaves no template for the slots, so nothing is built.
            JToken referenceJToken = ModuleService.GetModule(moduleJToken);
            if (referenceJToken == null)
            {
                goto Return;
            }
            moduleJArray = new JArray();
            foreach (var slotJToken in slotJArray)
            {
                string slotName = slotJToken.Value<string>("Name");
                // Each slot clones the template so that PositionName stays per entry. Two slots
                // named "1" and "2" give two entries that are identical except for PositionName.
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
