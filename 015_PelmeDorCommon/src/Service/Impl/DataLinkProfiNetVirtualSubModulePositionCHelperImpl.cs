/*
 * Assigns a data item to an existing position resource by posting ResourceId and DataId to the
 * position resource endpoint.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualSubModulePositionCHelper", Type = typeof(IDataLinkProfiNetVirtualSubModulePositionCHelper))]
    public class DataLinkProfiNetVirtualSubModulePositionCHelperImpl : IDataLinkProfiNetVirtualSubModulePositionCHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Reads PositionId and DataId and sends them as ResourceId and DataId. It does not check
        /// whether the position is already occupied; PositionDHelper does that before calling it. A
        /// failure is only logged.
        /// </summary>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET虚拟子模块位置...");

            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            log.Debug("调用位置资源管理模块分配PROFINET虚拟子模块位置");
            JToken allocResourcevParam = new JObject();
            allocResourcevParam["ResourceId"] = positionId;
            allocResourcevParam["DataId"] = dataId;
            ServerClient.CreateRequest("/Position/AllocResource", allocResourcevParam)
                .Success(_ =>
                {
                    log.Debug("位置资源管理模块成功分配PROFINET虚拟子模块位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功分配PROFINET虚拟子模块位置");
                })
                .Request();

            log.Debug("分配完成");
        }
    }
}
