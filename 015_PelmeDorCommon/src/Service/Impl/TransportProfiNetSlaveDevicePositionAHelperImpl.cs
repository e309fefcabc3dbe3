/*
 * Looks up the position resource that holds a given PROFINET slave device. It sends the caller's
 * ParentId and DataId, plus a fixed Category of "ProfiNetSlaveDevice", to
 * "/Position/GetResourceByDataId". The resource token from the Success callback is returned; a
 * failed request or a non-JToken reply gives null after an error log.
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
    [AppService(Name = @"TransportProfiNetSlaveDevicePositionAHelper", Type = typeof(ITransportProfiNetSlaveDevicePositionAHelper))]
    public class TransportProfiNetSlaveDevicePositionAHelperImpl : ITransportProfiNetSlaveDevicePositionAHelper
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通过数据Id获取位置
        /// </summary>
        /// <param name="param">父级Id，数据Id</param>
        public JToken GetPositionByDataId(JToken param)
        {
            log.Debug("获取PROFINET从站设备的位置...");

            JToken positionJToken = null;
            log.Debug("调用位置资源管理模块获取PROFINET从站设备的位置");
            // The token is cloned so that adding Category leaves the caller's token unchanged; any
            // other fields in the token are passed on as well.
            JToken positionParam = param.DeepClone();
            positionParam["Category"] = "ProfiNetSlaveDevice";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParam)
                .Success(positionObject =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET从站设备的位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取PROFINET从站设备的位置");
                })
                .Request();
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET从站设备的位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
