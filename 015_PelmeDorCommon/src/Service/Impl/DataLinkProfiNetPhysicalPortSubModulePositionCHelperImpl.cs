/*
 * Allocates a PROFINET port submodule position to a data item by sending /Position/AllocResource.
 * AllocPosition copies the caller's PositionId into a new parameter object as ResourceId and
 * copies DataId alongside it, so no other keys of param are forwarded. Failures are only logged.
 * The method returns nothing, so the caller gets no result showing whether the allocation
 * succeeded.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalPortSubModulePositionCHelper", Type = typeof(IDataLinkProfiNetPhysicalPortSubModulePositionCHelper))]
    public class DataLinkProfiNetPhysicalPortSubModulePositionCHelperImpl : IDataLinkProfiNetPhysicalPortSubModulePositionCHelper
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
                    log.Error(ex, "位置资源管理模块未能成功分配PROFINET端口子模块位置");
                })
                .Request(); // 发送请求
            log.Debug("分配完成");
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
