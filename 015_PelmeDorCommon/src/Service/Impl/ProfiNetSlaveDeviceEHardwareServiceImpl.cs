/*
 * Resolves a device from a GSD file name and GSD Id. GetDeviceByGSDId reads FileName and GSDId
 * from param and maps the file name to a file Id through FileService. It then asks DeviceCService
 * for the device under that file. An unknown file name ends the lookup with null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveDeviceEHardwareService", Type = typeof(IProfiNetSlaveDeviceEHardwareService))]
    public class ProfiNetSlaveDeviceEHardwareServiceImpl : IProfiNetSlaveDeviceEHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProfiNetFileAHardwareService")]
        public IProfiNetFileAHardwareService FileService;

        [AppResource("ProfiNetSlaveDeviceCHardwareService")]
        public IProfiNetSlaveDeviceCHardwareService DeviceCService;

        public JToken GetDeviceByGSDId(JToken param)
        {
            log.Debug("获取PROFINET从站设备...");

            JToken deviceJToken = null;

            do
            {
                String fileName = param.Value<String>("FileName");
                String gsdId = param.Value<String>("GSDId");

                // A null or empty file Id breaks out here, before DeviceCService is called.
                String fileId = FileService.GetFileIdByName(fileName);
                if (String.IsNullOrEmpty(fileId))
                {
                    break;
                }

                // The request is rebuilt so that ParentId carries the file Id; for example,
                // FileName "a.xml" and GSDId "g" become ParentId set to the Id of a.xml and GSDId
                // "g".
                JToken paramJToken = new JObject();
                paramJToken["ParentId"] = fileId;
                paramJToken["GSDId"] = gsdId;
                deviceJToken = DeviceCService.GetDeviceByGSDId(paramJToken);
            }
            while (false);

            log.Debug("获取完成");

            return deviceJToken;
        }
    }
}
