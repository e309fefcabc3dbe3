/*
 * Releases a PROFINET port submodule position by sending the caller's string unchanged to
 * /Position/FreeResource. FreePosition neither checks the string nor returns a result, and
 * failures are only logged, so a caller cannot tell whether the release happened.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModulePositionBReleaser", Type = typeof(IDataLinkProfiNetPortSubModulePositionBReleaser))]
    public class DataLinkProfiNetPortSubModulePositionBReleaserImpl : IDataLinkProfiNetPortSubModulePositionBReleaser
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
            log.Debug("调用位置资源模块释放位置");
            // The string is the whole request payload; no Category or other key is added.
            ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success(_ =>
                {
                    log.Debug("位置资源模块成功释放位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源模块未能成功释放位置");
                })
                .Request(); // 发送请求
            log.Debug("释放完成");
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
