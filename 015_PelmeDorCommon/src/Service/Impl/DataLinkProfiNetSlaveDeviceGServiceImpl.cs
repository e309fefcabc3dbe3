/*
 * Deletes every PROFINET slave device returned by the /View/ProfiNet/Slave/GetDeviceList query for
 * param, one record at a time, through the injected DeviceBService's DeleteDevice. It works like
 * the single-device delete but on a JArray. An empty or failed query deletes nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDeviceGService), Name = "DataLinkProfiNetSlaveDeviceGService")]
    public class DataLinkProfiNetSlaveDeviceGServiceImpl : IDataLinkProfiNetSlaveDeviceGService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetSlaveDeviceBService")]
        public IDataLinkProfiNetSlaveDeviceBService DeviceService;

        public void DeleteDeviceList(string param)
        {
            log.Debug("删除PROFINET从站设备列表...");
            do
            {
                log.Debug("调用数据库模块获取需要删除的PROFINET从站设备");
                JArray deviceJArray = null;
                // This is the same list endpoint the presentation list service reads, so the
                // records deleted here are the rows that service would show for the same param.
                ServerClient.CreateRequest("/View/ProfiNet/Slave/GetDeviceList", param)
                    .Success((object deviceListObject) =>
                    {
                        log.Debug("数据库模块成功获取需要删除的PROFINET从站设备");
                        deviceJArray = deviceListObject as JArray;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET从站设备");
                    })
                    .Request();
                // Unlike the single-device delete, an empty or missing list is not logged as an
                // error; it just skips to the closing log line.
                if (deviceJArray == null || deviceJArray.Count < 1)
                {
                    break;
                }

                // Records are deleted in array order with no per-item handling, so an exception
                // from DeleteDevice ends the loop and leaves later records in place.
                foreach (JToken deviceJToken in deviceJArray)
                {
                    DeviceService.DeleteDevice(deviceJToken);
                }
            } while (false);
            log.Debug("删除完成");
        }
    }
}
