/*
 * Fetches one PROFINET module by id from the database view service and returns it in display form,
 * with GSD details added by the module A presentation service. Null is returned when the module
 * cannot be read or its GSD record is not found.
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
    /// PROFINET模块C类型服务实现类
    /// </summary>
    [AppService(Name = "PresentationProfiNetModuleCService", Type = typeof(IPresentationProfiNetModuleCService))]
    public class PresentationProfiNetModuleCServiceImpl: IPresentationProfiNetModuleCService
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
        /// 获取PROFINET模块
        /// </summary>
        /// <param name="param">模块eId</param>
        /// <returns>PROFINET模块</returns>
        public JToken GetModule(string param)
        {
            log.Debug("获取PROFINET模块...");
            // Remains null on any failure, because the break in do/while(false) skips straight to
            // the return.
            JToken viewModuleJToken = null;
            do
            {
                //调用数据库模块获取
                log.Debug("调用数据库模块获取PROFINET模块");
                JToken moduleJToken = null;
                // The reply is checked right after Request() returns; a missing or non-JToken
                // reply counts as failure.
                ServerClient.CreateRequest("/View/ProfiNet/GetModule", param)
                    .Success(moduleObject =>
                    {
                        log.Debug("数据库模块成功获取PROFINET模块");
                        moduleJToken = moduleObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET模块");
                    })
                    .Request();
                if(moduleJToken == null)
                {
                    log.Error("无法获取PROFINET模块");
                    break;
                }
                // The module A service can still return null when its GSD lookup fails, and that
                // null is returned unchanged.
                viewModuleJToken = ModuleService.GetModule(moduleJToken);
            } while (false);
            log.Debug("获取完成");
            return viewModuleJToken;
        }
    }
}
