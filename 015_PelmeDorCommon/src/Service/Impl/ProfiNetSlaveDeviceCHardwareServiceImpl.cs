/*
 * Fetches a GSD device access point entry by passing param unchanged to the event server and
 * returns the reply, or null after logging an error.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveDeviceCHardwareService", Type = typeof(IProfiNetSlaveDeviceCHardwareService))]
    public class ProfiNetSlaveDeviceCHardwareServiceImpl : IProfiNetSlaveDeviceCHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetDeviceByGSDId(JToken param)
        {
            log.Debug("获取PROFINET从站设备...");

            JToken deviceJToken = null;

            log.Debug("调用数据库模块获取GSD设备接入点项");
            // The E service calls this with an object that holds ParentId and GSDId; deviceJToken
            // is set only if Success ran before Request() returned.
            ServerClient.CreateRequest("/Project/GSD/GetDeviceByGSDId", param)
                .Success(delegate (Object deviceObject)
                {
                    log.Debug("数据库模块成功获取GSD设备接入点项");
                    deviceJToken = deviceObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取GSD设备接入点项");
                }).Request();

            if (deviceJToken == null)
            {
                log.Error("无法获取GSD设备接入点项");
            }

            log.Debug("获取完成");

            return deviceJToken;
        }
    }
}
