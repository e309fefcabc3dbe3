/*
 * Loads one port sub module. The given string is sent to /Project/GSD/Port/Sub/GetModule, the raw
 * result is passed to the A module service, and that service's return value becomes the result.
 * Null comes back when the request fails or yields no JToken.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD端口子模块服务
    /// </summary>
    [AppService(Name = "Project.TransportGSDPortSubModuleFService", Type = typeof(ITransportGSDPortSubModuleFService))]
    public class TransportGSDPortSubModuleFServiceImpl : ITransportGSDPortSubModuleFService
    {
        //日志对象
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 项目的GSD端口子模块服务A接口实现对象
        /// </summary>
        [AppResource(Name = "Project.TransportGSDPortSubModuleAService")]
        public ITransportGSDPortSubModuleAService ModuleService;
        public JToken GetModule(string param)
        {
            log.Debug("获取项目的GSD端口子模块...");

            JToken module = null;
            {
                log.Debug("调用数据库模块获取项目的GSD端口子模块");

                JToken moduleJToken = null;

                ServerClient.CreateRequest("/Project/GSD/Port/Sub/GetModule", param)
                    .Success(moduleObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD端口子模块");

                        // A result that is not a JToken becomes null through the as cast and takes
                        // the error branch below.
                        moduleJToken = moduleObject as JToken;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块");
                    }).Request();

                if (moduleJToken == null)
                {
                    log.Error("无法获取项目的GSD端口子模块");
                }
                else
                {
                    // ModuleService.GetModule decides the final shape of the module. Its value,
                    // including null, is returned unchanged.
                    module = ModuleService.GetModule(moduleJToken);
                }
            }


            log.Debug("获取完成");

            return module;
        }
    }
}
