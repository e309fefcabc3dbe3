/*
 * Fetches one port submodule record by GSD id through the database route and turns it into a view
 * with the port submodule service. A failed request or a result that is not a token is logged as
 * an error and gives null. The param token is forwarded as it is, so it must already carry the
 * fields the route expects, such as the ParentId and GSDId the list service sends.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.TransportGSDPortSubModuleCService", Type = typeof(ITransportGSDPortSubModuleCService))]
    public class TransportGSDPortSubModuleCServiceImpl : ITransportGSDPortSubModuleCService
    {
        // 日志文件
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.TransportGSDPortSubModuleBService")]
        public ITransportGSDPortSubModuleBService ModuleService;

        /// <summary>
        /// 获取项目的GSD端口子模块
        /// </summary>
        /// <param name="param"></param>
        public JToken GetModuleByGSDId(JToken param)
        {
            log.Debug("获取项目的GSD端口子模块...");

            JToken resultJToken = null;

            log.Debug("调用数据库模块获取项目的GSD端口子模块");

            JToken moduleJToken = null;

            ServerClient
                .CreateRequest("/Project/GSD/Port/Sub/GetModuleByGSDId", param)
                .Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD端口子模块");

                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块");
                })
                .Request();

            // This error is logged in addition to any request error above, because an empty
            // success result reaches this point too.
            if (moduleJToken == null)
            {
                log.Error("无法获取项目的GSD端口子模块");
            }
            else
            {
                resultJToken = this.ModuleService.GetModule(moduleJToken);
            }

            log.Debug("获取完成");

            return resultJToken;
        }
    }
}
