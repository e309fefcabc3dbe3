/*
 * Adds one PROFINET slave device after resolving its GSD file. The FileName from deviceJToken is
 * sent to /Hardware/ProfiNet/GetFileIdByName, and the returned id is written into deviceJToken as
 * FileId. The token then goes, with addDeviceParam, to the injected DeviceAService's AddDevice.
 * The id that call returns is passed back, or null when no file id is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDeviceEService), Name = "DataLinkProfiNetSlaveDeviceEService")]
    public class DataLinkProfiNetSlaveDeviceEServiceImpl : IDataLinkProfiNetSlaveDeviceEService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Only receives device tokens that already carry FileId.
        /// </summary>
        [AppResource("DataLinkProfiNetSlaveDeviceAService")]
        public IDataLinkProfiNetSlaveDeviceAService DeviceService;

        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            log.Debug("添加PROFINET从站设备...");
            string deviceId = null;
            do
            {
                // deviceJToken must not be null, or this line throws. A missing FileName gives
                // null here.
                string fileName = deviceJToken.Value<string>("FileName");
                log.Debug("调用硬件配置模块获取GSD文件ID");
                string fileId = null;
                ServerClient.CreateRequest("/Hardware/ProfiNet/GetFileIdByName", fileName)
                    .Success((object fileIdObject) =>
                    {
                        log.Debug("硬件配置模块成功获取GSD文件ID");
                        fileId = fileIdObject as string;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取GSD文件ID");
                    })
                    .Request();
                // A null or empty file id stops the add, so deviceId stays null for the caller.
                if (string.IsNullOrEmpty(fileId))
                {
                    log.Error("无法获取GSD文件ID");
                    break;
                }

                // deviceJToken is changed in place, so the caller's token carries FileId
                // afterwards.
                deviceJToken["FileId"] = fileId;
                deviceId = DeviceService.AddDevice(addDeviceParam, deviceJToken);
            }
            while (false);
            log.Debug("添加完成");
            // Null means the add never reached AddDevice or AddDevice itself returned null.
            return deviceId;
        }
    }
}
