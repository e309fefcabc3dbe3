/*
 * Chains two lookups. DeviceEService finds the raw device entry by file name and GSD Id, and
 * DeviceAService expands that entry into a full device with preset, hub and module lists. A null
 * from the first step returns null without calling the second.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveDeviceFHardwareService", Type = typeof(IProfiNetSlaveDeviceFHardwareService))]
    public class ProfiNetSlaveDeviceFHardwareServiceImpl : IProfiNetSlaveDeviceFHardwareService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("ProfiNetSlaveDeviceEHardwareService")]
        public IProfiNetSlaveDeviceEHardwareService DeviceEService;

        [AppResource("ProfiNetSlaveDeviceAHardwareService")]
        public IProfiNetSlaveDeviceAHardwareService DeviceAService;

        public JToken GetDeviceByGSDId(JToken param)
        {
            log.Debug("获取PROFINET从站设备...");

            JToken deviceJToken = null;

            do
            {
                JToken deviceEJToken = DeviceEService.GetDeviceByGSDId(param);
                if (deviceEJToken == null)
                {
                    break;
                }

                // The raw entry's Id and ParentId become the TGSDId and FileId of the expanded
                // device.
                deviceJToken = DeviceAService.GetDevice(deviceEJToken);
            }
            while (false);

            log.Debug("获取完成");

            return deviceJToken;
        }
    }
}
