/*
 * Frees a PROFINET port submodule position by sending the caller's string as the whole payload of
 * /Position/FreeResource. FreePosition does no checks on the string and returns nothing. A failed
 * release is only written to the log, so a caller that needs to know whether it succeeded cannot
 * tell from this method.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetPortSubModulePositionBHelper", Type = typeof(ITransportProfiNetPortSubModulePositionBHelper))]
    public class TransportProfiNetPortSubModulePositionBHelperImpl : ITransportProfiNetPortSubModulePositionBHelper
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 释放位置
        /// </summary>
        /// <param name="param">参数</param>
        public void FreePosition(string param)
        {
            log.Debug("释放PROFINET端口子模块位置...");
            log.Debug("调用位置资源管理模块释放PROFINET端口子模块位置");
            ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success(_ =>
                {
                    log.Debug("位置资源管理模块成功释放PROFINET端口子模块位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功释放PROFINET端口子模块位置");
                })
                .Request(); // 发送请求
            log.Debug("释放完成");
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
