/*
 * Fetches a PROFINET physical port submodule position from the position resource module, passing
 * the caller's string unchanged to /Position/GetResource. GetPosition returns whatever JToken the
 * Success callback has stored by the time Request() returns. A failed request or a non-JToken
 * result yields null, and only the request error itself is logged, so callers must check the
 * result for null before using it.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalPortSubModulePositionBHelper", Type = typeof(IDataLinkProfiNetPhysicalPortSubModulePositionBHelper))]
    public class DataLinkProfiNetPhysicalPortSubModulePositionBHelperImpl : IDataLinkProfiNetPhysicalPortSubModulePositionBHelper
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取位置
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>位置</returns>
        public JToken GetPosition(string param)
        {
            log.Debug("获取PROFINET物理端口子模块位置...");
            JToken positionJToken = null;
            log.Debug("调用位置资源管理模块获取PROFINET物理端口子模块位置");
            ServerClient.CreateRequest("/Position/GetResource", param)
                .Success(positionObject =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET物理端口子模块位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取PROFINET物理端口子模块位置");
                })
                .Request(); // 发送请求
            log.Debug("获取完成");
            return positionJToken;
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
