/*
 * Binds a data id to a position by renaming fields. PositionId from param becomes ResourceId,
 * DataId is copied as is, and the new object is posted to /Position/AllocResource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionBCHelper), Name = "DataLinkProfiNetSlaveDevicePositionBCHelper")]
    public class DataLinkProfiNetSlaveDevicePositionBCHelperImpl : IDataLinkProfiNetSlaveDevicePositionBCHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET从站设备位置...");
            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");
            log.Debug("调用位置资源管理模块分配PROFINET从站设备位置");
            // A fresh JObject is built instead of cloning param, so only these two fields reach
            // the endpoint. A missing PositionId or DataId is set to null.
            var allocParam = new JObject();
            allocParam["ResourceId"] = positionId;
            allocParam["DataId"] = dataId;
            // The outcome is only logged, so a failed allocation reaches the caller only through
            // the log.
            ServerClient.CreateRequest("/Position/AllocResource", allocParam)
                .Success((object _) =>
                {
                    log.Debug("位置资源管理模块成功分配PROFINET从站设备位置");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功分配PROFINET从站设备位置");
                })
                .Request();
            log.Debug("分配完成");
        }
    }
}
