/*
 * Expands one GSD submodule reference into one module entry per fixed subslot. The reference's
 * FixedInSubSlots string, FileId and SubModuleItemTarget drive two event-server requests. One
 * request fetches the GSD submodule record by parent file and GSD id, and the other turns the
 * subslot string into a slot list. The record is passed through the injected B service, and its
 * result is deep-cloned once per slot with PositionName set to that slot's Name. Every failed or
 * empty step jumps to the Return label, so callers get either a non-empty array or null.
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
    /// PROFINET固定子模块C硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetFixedSubModuleCHardwareService", Type = typeof(IDataLinkProfiNetFixedSubModuleCHardwareService))]
    public class DataLinkProfiNetFixedSubModuleCHardwareServiceImpl : IDataLinkProfiNetFixedSubModuleCHardwareService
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
        /// PROFINET固定子模块B硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetFixedSubModuleBHardwareService")]
        public IDataLinkProfiNetFixedSubModuleBHardwareService ModuleService;

        /// <summary>
        /// 获取PROFINET固定子模块列表
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET固定子模块列表，没有则返回null</returns>
        public JArray GetModuleListByReference(JToken param)
        {
            log.Debug("获取项目的GSD固定子模块列表...");

            JArray moduleJArray = null;
            // Value<string> yields null for a missing key, so a reference with no FixedInSubSlots,
            // or an empty one, is skipped before any request is sent.
            string fixedInSubSlots = param.Value<string>("FixedInSubSlots");
            if (string.IsNullOrEmpty(fixedInSubSlots))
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
            // Success and Error only assign or log. The null check below ends the method when the
            // request failed or returned something that is not a JToken.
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
            // The raw FixedInSubSlots string is the request body. A reply that is not a JArray
            // becomes null through the as cast and ends the method.
            ServerClient.CreateRequest("/Config/Project/GSD/GetSlotList", fixedInSubSlots)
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

            JToken referenceJToken = ModuleService.GetModule(moduleJToken);
            if (referenceJToken == null)
            {
                goto Return;
            }
            moduleJArray = new JArray();
            foreach (var slotJToken in slotJArray)
            {
                string slotName = slotJToken.Value<string>("Name");
                // Each slot gets its own clone, so the PositionName written here does not land on
                // the shared reference token. For slots named "1" and "2", the result holds two
                // copies with PositionName "1" and "2".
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
