/*
 * Collects used port submodules for a query string. It fetches the GSD submodule reference list
 * from the event server, and the used-port C service expands each reference into per-subslot
 * entries that are appended to one flat array. It reads the same reference-list endpoint as the
 * fixed and used submodule D services; only the C service differs. A failed request, a non-array
 * or empty reply, or no reference yielding entries all end in null.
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
    [AppService(Name = "DataLinkProfiNetUsedPortSubModuleDHardwareService", Type = typeof(IDataLinkProfiNetUsedPortSubModuleDHardwareService))]
    public class DataLinkProfiNetUsedPortSubModuleDHardwareServiceImpl : IDataLinkProfiNetUsedPortSubModuleDHardwareService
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
        /// PROFINET已用端口子模块C硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetUsedPortSubModuleCHardwareService")]
        public IDataLinkProfiNetUsedPortSubModuleCHardwareService ModuleService;

        /// <summary>
        /// 获取PROFINET已用端口子模块列表
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET已用端口子模块列表，没有则返回null</returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET已用端口子模块列表...");

            JArray moduleJArray = null;

            log.Debug("调用数据库模块获取项目的GSD子模块引用列表");
            JArray referenceJArray = null;
            // Success and Error only set or log. Whatever is left in referenceJArray after
            // Request() decides whether the loop runs.
            ServerClient.CreateRequest("/Project/GSD/Sub/Module/GetReferenceList", param)
                .Success((referenceListObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD子模块引用列表");
                    referenceJArray = referenceListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD子模块引用列表");
                })
                .Request();
            if (referenceJArray == null)
            {
                goto Return;
            }
            if (referenceJArray.Count < 1)
            {
                goto Return;
            }

            moduleJArray = new JArray();
            foreach (var tempJToken in referenceJArray)
            {
                // References without UsedInSubSlots, or whose lookups fail, come back as null from
                // the C service and are skipped.
                var moduleJToken = ModuleService.GetModuleListByReference(tempJToken);
                if (moduleJToken == null)
                {
                    continue;
                }
                if (moduleJToken.Count < 1)
                {
                    continue;
                }
                foreach (var jToken in moduleJToken)
                {
                    // Copies are appended, so the combined array does not share tokens with the C
                    // service's per-reference array. Order follows the reference list first, then
                    // each reference's slot order.
                    JToken module = jToken.DeepClone();
                    moduleJArray.Add(module);
                }
            }

        Return:
            log.Debug("获取完成");
            return moduleJArray != null && moduleJArray.Count > 0 ? moduleJArray : null;
        }
    }
}
