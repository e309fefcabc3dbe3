/*
 * Allocates a position resource to a data item by sending "/Position/AllocResource" a JSON object
 * built from the caller's PositionId and DataId. It is the only helper in these services whose
 * Error handler throws: after logging, it wraps the failure in an InvalidOperationException.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Fluent;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = @"TransportProfiNetSlaveDevicePositionCHelper", Type = typeof(ITransportProfiNetSlaveDevicePositionCHelper))]
    public class TransportProfiNetSlaveDevicePositionCHelperImpl : ITransportProfiNetSlaveDevicePositionCHelper
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 分配位置
        /// </summary>
        /// <param name="param">位置Id，资源Id</param>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET从站设备的位置...");

            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            log.Debug("调用位置资源管理模块分配PROFINET从站设备的位置");
            JToken positionParam = new JObject();
            // The caller's PositionId is renamed to ResourceId for the request; if the token has
            // no PositionId key, the resource Id goes out as null.
            positionParam["ResourceId"] = positionId;
            positionParam["DataId"] = dataId;
            ServerClient.CreateRequest("/Position/AllocResource", positionParam)
                .Success(_ =>
                {
                    log.Debug("位置资源管理模块成功分配PROFINET从站设备的位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功分配PROFINET从站设备的位置");
                    // The original exception is kept as InnerException, so its details reach
                    // whoever catches this one.
                    throw new InvalidOperationException("位置资源管理模块未能成功分配PROFINET从站设备的位置", ex);
                })
                .Request();

            log.Debug("分配完成");
        }
    }
}
