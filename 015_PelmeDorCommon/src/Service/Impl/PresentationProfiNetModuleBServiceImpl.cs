/*
 * Lists the PROFINET modules under a parent device in display form. The raw list comes from the
 * database view service. Each entry is passed through GetModule, which delegates to the module A
 * presentation service to merge in GSD details. Entries that cannot be enriched are dropped, and
 * an empty result is returned as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块B类型服务实现类
    /// </summary>
    [AppService(Name = "PresentationProfiNetModuleBService", Type = typeof(IPresentationProfiNetModuleBService))]
    public class PresentationProfiNetModuleBServiceImpl: IPresentationProfiNetModuleBService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PRESENTATION - PROFINET - 模块A服务
        /// </summary>
        [AppResource("PresentationProfiNetModuleAService")]
        public IPresentationProfiNetModuleAService ModuleService;

        /// <summary>
        /// 获取PROFINET模块列表
        /// </summary>
        /// <param name="param">父设备eId</param>
        /// <returns>PROFINET模块列表</returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET模块列表...");
            JArray viewModuleJArray = null;
            do
            {
                //调用数据库模块获取PROFINET模块列表
                log.Debug("调用数据库模块获取PROFINET模块列表");
                JArray moduleJArray = null;
                ServerClient.CreateRequest("/View/ProfiNet/GetModuleList", param)
                    .Success(moduleListObject =>
                    {
                        log.Debug("数据库模块成功获取PROFINET模块列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET模块列表");
                    })
                    .Request();
                if(moduleJArray == null)
                {
                    break;
                }
                if(moduleJArray.Count < 1)
                {
                    break;
                }
                // The result array is only created after a non-empty list arrives, so a failed or
                // empty fetch leaves it null.
                viewModuleJArray = new JArray();
                foreach (var moduleJToken in moduleJArray)
                {
                    var viewModuleJToken = GetModule(moduleJToken);
                    // A module whose GSD lookup failed comes back as null and is skipped; for
                    // example, five modules with one failure give a four-entry array.
                    if (viewModuleJToken != null)
                    {
                        viewModuleJArray.Add(viewModuleJToken);
                    }
                }
            } while (false);
            log.Debug("获取完成");
            // Callers never get an empty array. If every entry was skipped, null is returned, the
            // same as for a failed fetch.
            return (viewModuleJArray != null && viewModuleJArray.Count > 0) ? viewModuleJArray : null;
        }

        /// <summary>
        /// 获取PROFINET模块
        /// </summary>
        /// <param name="param">数据链路模块</param>
        /// <returns>PROFINET模块</returns>
        public JToken GetModule(JToken param)
        {
            // The result has the same shape as the module A service's result: a deep copy with GSD
            // fields added, or null.
            return ModuleService.GetModule(param);
        }
    }
}
