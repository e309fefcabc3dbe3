/*
 * Gathers used submodules for a query string. It fetches the GSD submodule reference list from the
 * event server and passes each reference to the used C service, which expands it per used subslot.
 * All per-reference entries are cloned into one flat array in reference order. The method returns
 * null when the request fails, when the reply is not a non-empty array, or when no reference
 * yields entries.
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
    /// PROFINET已用子模块D硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetUsedSubModuleDHardwareService", Type = typeof(IDataLinkProfiNetUsedSubModuleDHardwareService))]
    public class DataLinkProfiNetUsedSubModuleDHardwareServiceImpl : IDataLinkProfiNetUsedSubModuleDHardwareService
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
        /// PROFINET已用子模块C硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetUsedSubModuleCHardwareService")]
        public IDataLinkProfiNetUsedSubModuleCHardwareService ModuleService;

        /// <summary>
        /// 获取PROFINET已用子模块列表
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET已用子模块列表，没有则返回null</returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET已用子模块列表...");

            JArray moduleJArray = null;

            log.Debug("调用数据库模块获取项目的GSD子模块引用列表");
            JArray referenceJArray = null;
            // The query string is sent unchanged as the body. The reply must be a JArray; anything
            // else reads as null through the as cast.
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
                // A null from the C service covers a missing UsedInSubSlots, a failed lookup or an
                // empty slot list. Such references are skipped and the loop continues.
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
                    // Cloning gives the merged array its own tokens. If two references yield 2 and
                    // 3 entries, the result holds 5, in that order.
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
