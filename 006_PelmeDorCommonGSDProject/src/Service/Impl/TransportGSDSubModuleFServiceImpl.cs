/*
 * Loads one submodule by its parent code through the event server client. It then passes the raw
 * token to submodule service A's GetModule to complete it, and returns that result or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的GSD子模块传递相关服务的实现。
    /// </summary>
    [AppService(
        Name = "Project.TransportGSDSubModuleFService",
        Type = typeof(ITransportGSDSubModuleFService)
    )]
    public class TransportGSDSubModuleFServiceImpl : ITransportGSDSubModuleFService
    {
        #region 日志组件
        /// <summary>
        /// 类型的静态日志记录器。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 应用资源
        /// <summary>
        /// 事件服务端客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 项目的GSD子模块传递相关服务。
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleAService")]
        public ITransportGSDSubModuleAService ModuleService;
        #endregion

        #region 功能方法
        /// <summary>
        /// 获取一个子模块。
        /// </summary>
        /// <param name="param">模块的父码。</param>
        /// <returns>
        /// 获取到的子模块或为空表示无法获取。
        /// </returns>
        public JToken GetModule(string param)
        {
            log.Debug("获取项目的GSD子模块...");
            JToken module = null;
            log.Debug("调用数据库模块获取项目的GSD子模块");
            // This stays null if the request fails or the result is not a JToken.
            JToken moduleJToken = null;
            this.ServerClient
                .CreateRequest("/Project/GSD/Sub/GetModule", param)
                .Success((moduleObject) =>
                {
                    log.Debug("数据库模块成功获取项目的GSD子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD子模块");
                })
                .Request();
            // Service A is called only when the fetch produced a token. Otherwise an error is
            // logged and null is returned.
            if (moduleJToken != null)
            {
                module = this.ModuleService.GetModule(moduleJToken);
            }
            else
            {
                log.Error("无法获取项目的GSD子模块");
            }
            log.Debug("获取完成");
            return module;
        }
        #endregion
    }
}
