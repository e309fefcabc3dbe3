/*
 * Deletes one PROFINET slave device in two steps. It asks the event server at
 * /ProfiNet/Slave/GetDevice for the device record matching param, then hands that record to the
 * injected DeviceBService's DeleteDevice. If the lookup fails or returns something other than a
 * JToken, nothing is deleted and only an error is logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDeviceDService), Name = "DataLinkProfiNetSlaveDeviceDService")]
    public class DataLinkProfiNetSlaveDeviceDServiceImpl : IDataLinkProfiNetSlaveDeviceDService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetSlaveDeviceBService")]
        public IDataLinkProfiNetSlaveDeviceBService DeviceService;

        public void DeleteDevice(string param)
        {
            log.Debug("删除PROFINET从站设备...");
            // The do/while(false) block lets the null check break straight to the closing log
            // line, so the delete call needs no nesting.
            do
            {
                log.Debug("调用数据库模块获取需要删除的PROFINET从站设备");
                JToken deviceJToken = null;
                ServerClient.CreateRequest("/ProfiNet/Slave/GetDevice", param)
                    .Success((object deviceObject) =>
                    {
                        log.Debug("数据库模块成功获取需要删除的PROFINET从站设备");
                        deviceJToken = deviceObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET从站设备");
                    })
                    .Request();
                // deviceJToken is read right after Request(), so this check depends on the Success
                // callback having set it by then. An Error callback or a non-JToken result leaves
                // it null.
                if (deviceJToken == null)
                {
                    log.Error("无法获取需要删除的PROFINET从站设备");
                    break;
                }

                // The fetched record, not the raw param string, is what DeleteDevice receives.
                DeviceService.DeleteDevice(deviceJToken);
            } while (false);
            log.Debug("删除完成");
        }
    }
}
