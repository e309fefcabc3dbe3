/*
 * Fetches one used PROFINET submodule from the database view using the given string. It then
 * enriches that submodule through the submodule A service with its project GSD attributes. It
 * returns null if either the fetch or the enrichment fails.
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
    /// 展现层PROFINET子模块C服务接口的实现
    /// </summary>
    [AppService(Name = "PresentationProfiNetSubModuleCService",
        Type = typeof(IPresentationProfiNetSubModuleCService))]
    public class PresentationProfiNetSubModuleCServiceImpl : IPresentationProfiNetSubModuleCService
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
        /// 获取PROFINET已用子模块
        /// </summary>
        /// <param name="param">获取PROFINET已用子模块的参数</param>
        /// <returns>PROFINET已用子模块的JSON令牌</returns>
        public JToken GetModule(string param)
        {
            log.Debug("获取PROFINET已用子模块...");
            JToken moduleJToken_todo = null;
            {
                log.Debug("调用数据库模块获取PROFINET已用子模块");

                JToken moduleJToken = null;
                // The null check below relies on Success having set moduleJToken by the time
                // Request() returns.
                ServerClient
                    .CreateRequest("/View/ProfiNet/Sub/GetModule", param)
                    .Success(moduleObject =>
                    {
                        log.Debug("数据库模块成功获取PROFINET已用子模块");
                        moduleJToken = moduleObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET已用子模块");
                    })
                    .Request();
                if (moduleJToken == null)
                {
                    log.Error("无法获取PROFINET已用子模块");
                }
                else
                {
                    // This can still be null if the project GSD submodule lookup inside the A
                    // service fails.
                    moduleJToken_todo = ModuleService.GetModule(moduleJToken);
                }
            }
            log.Debug("获取完成");
            return moduleJToken_todo;
        }
    }
}
