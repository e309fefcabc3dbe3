/*
 * Releases a position resource by sending its Id to "/Position/FreeResource". The outcome is only
 * logged and nothing is returned, so a failed release leaves the resource allocated with no signal
 * to the caller.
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
    [AppService(Name = @"TransportProfiNetSlaveDevicePositionBHelper", Type = typeof(ITransportProfiNetSlaveDevicePositionBHelper))]
    public class TransportProfiNetSlaveDevicePositionBHelperImpl : ITransportProfiNetSlaveDevicePositionBHelper
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 释放位置
        /// </summary>
        /// <param name="param">位置Id</param>
        public void FreePosition(string param)
        {
            log.Debug("释放PROFINET从站设备的位置...");

            log.Debug("调用位置资源管理模块释放PROFINET从站设备的位置");
            // UpdateDevice calls this after the new position has been allocated; the Id goes out
            // as a bare string.
            ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success(_ =>
                {
                    log.Debug("位置资源管理模块成功释放PROFINET从站设备的位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功释放PROFINET从站设备的位置");
                })
                .Request();

            log.Debug("释放完成");
        }
    }
}
