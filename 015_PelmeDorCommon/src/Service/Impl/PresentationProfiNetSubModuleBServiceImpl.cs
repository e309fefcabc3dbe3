/*
 * Lists PROFINET submodules. It fetches the raw list from the database view using the given string
 * and enriches each entry through the submodule A service. Only the entries that enrichment
 * produced are returned. GetModule is a direct pass-through to the same service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 展现层PROFINET子模块B服务接口的实现
    /// </summary>
    [AppService(Name = "PresentationProfiNetSubModuleBService",
        Type = typeof(IPresentationProfiNetSubModuleBService))]
    public class PresentationProfiNetSubModuleBServiceImpl : IPresentationProfiNetSubModuleBService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 展现层PROFINET子模块A服务
        /// </summary>
        [AppResource("PresentationProfiNetSubModuleAService")]
        public IPresentationProfiNetSubModuleAService ModuleService;

        /// <summary>
        /// 获取PROFINET子模块列表
        /// </summary>
        /// <param name="param">获取PROFINET子模块列表的参数</param>
        /// <returns>PROFINET子模块列表的JSON数组</returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET子模块列表...");
            JArray moduleJArray_todo = null;
            {
                log.Debug("调用数据库模块获取PROFINET子模块列表");

                JArray moduleJArray = null;
                // The check below relies on Success having set moduleJArray by the time Request()
                // returns.
                ServerClient
                    .CreateRequest("/View/ProfiNet/Sub/GetModuleList", param)
                    .Success(moduleListObject =>
                    {
                        log.Debug("数据库模块成功获取PROFINET子模块列表");
                        moduleJArray = moduleListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET子模块列表");
                    })
                    .Request();
                // A failed request leaves moduleJArray null, and an empty result creates no array;
                // both end up returning null.
                if (moduleJArray != null)
                {
                    // 如果有结果集
                    int moduleCount = moduleJArray.Count;
                    if (moduleCount > 0)
                    {
                        // 添加子模块列表到回调任务
                        moduleJArray_todo = new JArray();
                        foreach (JToken moduleJToken_temp in moduleJArray)
                        {
                            var moduleJToken = GetModule(moduleJToken_temp);
                            // Entries whose enrichment fails are dropped rather than failing the
                            // whole list, so 3 entries with one failed lookup give 2.
                            if (moduleJToken != null)
                            {
                                moduleJArray_todo.Add(moduleJToken);
                            }
                        }
                    }
                }
            }
            log.Debug("获取完成");
            // Callers never receive an empty array: if every entry is dropped, the result is null,
            // just as when there is no data.
            return (moduleJArray_todo == null || moduleJArray_todo.Count < 1)
                ? null
                : moduleJArray_todo;
        }

        /// <summary>
        /// 获取PROFINET子模块
        /// </summary>
        /// <param name="param">获取PROFINET子模块的参数</param>
        /// <returns>PROFINET子模块的JSON令牌</returns>
        public JToken GetModule(JToken param)
        {
            // ModuleService deep-clones param and adds the GSD attributes, or returns null if the
            // GSD lookup fails.
            return ModuleService.GetModule(param);
        }
    }
}
