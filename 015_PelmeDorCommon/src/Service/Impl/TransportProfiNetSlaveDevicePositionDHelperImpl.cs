/*
 * Reads one position resource by Id from "/Position/GetResource" and returns the token delivered
 * to the Success callback. A failed request, or a reply that is not a JToken, leaves the result
 * null, and that is logged as an error.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using NLog.Fluent;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = @"TransportProfiNetSlaveDevicePositionDHelper", Type = typeof(ITransportProfiNetSlaveDevicePositionDHelper))]
    public class TransportProfiNetSlaveDevicePositionDHelperImpl : ITransportProfiNetSlaveDevicePositionDHelper
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取位置
        /// </summary>
        /// <param name="param">位置Id</param>
        public JToken GetPosition(string param)
        {
            log.Debug("获取PROFINET从站设备位置...");

            JToken positionJToken = null;
            log.Debug("调用位置资源管理模块获取PROFINET从站设备位置");
            // The position Id is sent as a bare string.
            ServerClient.CreateRequest("/Position/GetResource", param)
                .Success(positionObject =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET从站设备位置");
                    // UpdateDevice relies on this null to stop early when it needs the current
                    // position's Name and none can be read.
                    positionJToken = positionObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取PROFINET从站设备位置");
                })
                .Request();
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET从站设备位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
