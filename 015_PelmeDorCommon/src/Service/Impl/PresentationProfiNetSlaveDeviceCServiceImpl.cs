/*
 * Fetches a PROFINET slave device by Id from "/View/ProfiNet/Slave/GetDevice" and hands the raw
 * token to the injected PresentationProfiNetSlaveDeviceAService, whose GetDevice result is
 * returned. That second service is called only when the request yields a JToken; otherwise the
 * method logs an error and returns null.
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
    [AppService(Name = @"PresentationProfiNetSlaveDeviceCService", Type = typeof(IPresentationProfiNetSlaveDeviceCService))]
    public class PresentationProfiNetSlaveDeviceCServiceImpl : IPresentationProfiNetSlaveDeviceCService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource(@"PresentationProfiNetSlaveDeviceAService")]
        public IPresentationProfiNetSlaveDeviceAService DeviceService;

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">设备Id</param>
        public JToken GetDevice(string param)
        {
            log.Debug("获取PROFINET从站设备...");

            JToken deviceViewJToken = null;
            log.Debug("调用数据库模块获取PROFINET从站设备");
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/View/ProfiNet/Slave/GetDevice", param)
                .Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取PROFINET从站设备");
                    // A reply that is not a JToken becomes null through `as`, so it is treated the
                    // same as a failed request.
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET从站设备");
                })
                .Request();
            if (deviceJToken == null)
            {
                log.Error("无法获取PROFINET从站设备");
            }
            else
            {
                // The result of this call is passed through unchanged, so the method can still
                // return null if that service returns null.
                deviceViewJToken = this.DeviceService.GetDevice(deviceJToken);
            }

            log.Debug("获取完成");
            return deviceViewJToken;
        }
    }
}
