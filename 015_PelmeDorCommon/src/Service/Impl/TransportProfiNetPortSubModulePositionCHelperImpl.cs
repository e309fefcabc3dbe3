/*
 * Allocates a PROFINET port submodule position to a data item via /Position/AllocResource. The
 * caller's PositionId is sent as ResourceId, together with DataId, in a new parameter object, and
 * no other keys of param are forwarded.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetPortSubModulePositionCHelper", Type = typeof(ITransportProfiNetPortSubModulePositionCHelper))]
    public class TransportProfiNetPortSubModulePositionCHelperImpl : ITransportProfiNetPortSubModulePositionCHelper
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 分配位置
        /// </summary>
        /// <param name="param">参数</param>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET端口子模块位置...");
            var id = param.Value<string>("PositionId");
            var dataId = param.Value<string>("DataId");
            log.Debug("调用位置资源管理模块分配PROFINET端口子模块位置");
            JToken addtionalParam = new JObject(); // 分配位置的附加参数
            addtionalParam["ResourceId"] = id;
            addtionalParam["DataId"] = dataId;
            ServerClient.CreateRequest("/Position/AllocResource", addtionalParam)
                .Success(_ =>
                {
                    log.Debug("位置资源管理模块成功分配PROFINET端口子模块位置");
                })
                .Error(ex =>
                {
                    // Unlike the other allocation helpers, this Error callback logs the failure
                    // and then throws an InvalidOperationException that wraps the original
                    // exception. A failed allocation is therefore raised as an exception from
                    // inside the callback rather than only being logged.
                    log.Error(ex, "位置资源管理模块未能成功分配PROFINET端口子模块位置");
                    throw new InvalidOperationException("位置资源管理模块未能成功分配PROFINET端口子模块位置", ex);
                })
                .Request(); // 发送请求
            log.Debug("分配完成");
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
