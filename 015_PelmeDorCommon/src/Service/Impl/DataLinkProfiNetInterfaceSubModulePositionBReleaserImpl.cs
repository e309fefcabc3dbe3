/*
 * Releases a ProfiNet interface sub-module position by passing the caller's string unchanged to
 * the position resource module's "/Position/FreeResource" request.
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
    /// ProfiNet接口子模块位置数据关联B服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetInterfaceSubModulePositionBReleaser", Type = typeof(IDataLinkProfiNetInterfaceSubModulePositionBReleaser))]
    public class DataLinkProfiNetInterfaceSubModulePositionBReleaserImpl : IDataLinkProfiNetInterfaceSubModulePositionBReleaser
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
        /// 释放位置
        /// </summary>
        /// <param name="param">参数</param>
        public void FreePosition(string param)
        {
            log.Debug("释放PROFINET接口子模块位置...");
            log.Debug("调用位置资源模块释放位置");
            // Failure is only logged by the Error handler; the method returns void, so the caller
            // gets no result showing whether the position was freed.
            ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success(_ => log.Debug("位置资源模块成功释放位置"))
                .Error(ex => log.Error(ex, "位置资源模块未能成功释放位置"))
                .Request();

            log.Debug("释放完成");
        }
    }
}
