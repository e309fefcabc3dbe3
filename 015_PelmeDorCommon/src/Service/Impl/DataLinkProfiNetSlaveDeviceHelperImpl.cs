/*
 * Looks up one PROFINET slave device record through the event server's /ProfiNet/Slave/GetDevice
 * endpoint and returns it as a JToken. It sends the same request as the single-device delete but
 * does nothing with the result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDeviceHelper), Name = "DataLinkProfiNetSlaveDeviceHelper")]
    public class DataLinkProfiNetSlaveDeviceHelperImpl : IDataLinkProfiNetSlaveDeviceHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetDevice(string param)
        {
            log.Debug("获取PROFINET从站设备...");
            JToken deviceJToken = null;
            log.Debug("调用数据库模块获取PROFINET从站设备");
            // The result is read right after Request(), so this method relies on the Success
            // callback having run by then.
            ServerClient.CreateRequest("/ProfiNet/Slave/GetDevice", param)
                .Success((object deviceObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET从站设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET从站设备");
                })
                .Request();
            // A failed request or a non-JToken result is only logged here; the caller gets null
            // and must check for it.
            if (deviceJToken == null)
            {
                log.Error("无法获取PROFINET从站设备");
            }
            log.Debug("获取完成");
            return deviceJToken;
        }
    }
}
