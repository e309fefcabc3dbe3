/*
 * Loads one project GSD module record by its GSD id through the database route and passes it to
 * the module service that builds its view. If the request fails or does not return a JToken, the
 * method returns null and the view service is not called. The param token goes to the route
 * unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDModuleCService", Type = typeof(ITransportGSDModuleCService))]
    public class TransportGSDModuleCServiceImpl : ITransportGSDModuleCService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.TransportGSDModuleBService")]
        public ITransportGSDModuleBService ModuleService;

        /// <summary>
        /// 获取项目的GSD模块
        /// </summary>
        /// <param name="param"></param>
        public JToken GetModuleByGSDId(JToken param)
        {
            log.Debug("获取项目的GSD模块...");

            JToken resultJToken = null;

            log.Debug("调用数据库模块获取项目的GSD模块");

            JToken moduleJToken = null;

            ServerClient
                .CreateRequest("/Project/GSD/GetModuleByGSDId", param)
                .Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD模块");

                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD模块");
                })
                .Request();

            // Only a non-null record is passed on, and the result is whatever GetModule returns
            // for it.
            if (moduleJToken != null)
            {
                resultJToken = this.ModuleService.GetModule(moduleJToken);
            }

            log.Debug("获取完成");

            return resultJToken;
        }
    }
}
