/*
 * Fetches one GSD module by the given parameter through the /Project/GSD/GetModule request. If a
 * JSON token comes back, it passes that token to the injected module service and returns that
 * service's result. A failed request, or a result that is not a token, is logged and yields null,
 * so callers must check for null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 定义实现传输GSD模块数据相关的方法的类
    /// </summary>
    [AppService(Name = "Project.TransportGSDModuleFService", Type = typeof(ITransportGSDModuleFService))]
    public class TransportGSDModuleFServiceImpl : ITransportGSDModuleFService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("Project.TransportGSDModuleAService")]
        public ITransportGSDModuleAService ModuleService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public JToken GetModule(string param)
        {
            log.Debug("获取项目的GSD模块...");
            JToken moduleJToken = null;
            log.Debug("调用数据库模块获取项目的GSD模块");
            // Holds the raw record, and only the Success callback sets it. The null check after
            // Request() relies on that callback having run before Request() returns.
            JToken originModuleJToken = null;
            ServerClient
            .CreateRequest("/Project/GSD/GetModule", param)
            .Success((object moduleObject) =>
            {
                log.Debug("数据库模块成功获取项目的GSD模块");
                originModuleJToken = moduleObject as JToken;
            })
            .Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取项目的GSD模块");
            })
            .Request();
            if (originModuleJToken == null)
            {
                log.Error("无法获取项目的GSD模块");
            }
            else
            {
                moduleJToken = ModuleService.GetModule(originModuleJToken);
            }
            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
