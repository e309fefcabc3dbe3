/*
 * Binds a data id to a ProfiNet interface sub-module position by sending an
 * "/Position/AllocResource" request to the position resource module.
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
    /// ProfiNet接口子模块位置数据关联辅助C服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetInterfaceSubModulePositionCHelper", Type = typeof(IDataLinkProfiNetInterfaceSubModulePositionCHelper))]
    public class DataLinkProfiNetInterfaceSubModulePositionCHelperImpl : IDataLinkProfiNetInterfaceSubModulePositionCHelper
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
        /// 分配位置
        /// </summary>
        /// <param name="param">参数</param>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET接口子模块位置...");

            // Missing keys read as null and are sent as they are; nothing here checks either id
            // before the request.
            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            log.Debug("调用位置资源管理模块分配PROFINET接口子模块位置");
            // A new object is built rather than cloning the parameter, so PositionId is renamed to
            // ResourceId and every other caller field is dropped.
            JToken param2 = new JObject();
            param2["ResourceId"] = positionId;
            param2["DataId"] = dataId;
            // The outcome is only logged; AllocPosition returns void, so callers cannot see
            // whether the allocation succeeded.
            ServerClient.CreateRequest("/Position/AllocResource", param2)
                .Success(_ => log.Debug("位置资源管理模块成功分配PROFINET接口子模块位置"))
                .Error(ex => log.Error(ex, "位置资源管理模块未能成功分配PROFINET接口子模块位置"))
                .Request();

            log.Debug("分配完成");
        }
    }
}
