/*
 * Builds a display copy of a PROFINET slave device record. param is cloned, the device's TGSDId is
 * sent to /Business/Project/GSD/GetDevice, and selected fields of the returned GSD item are
 * written onto the clone. If the item cannot be fetched, the clone is returned without those
 * fields, so the result is not null for a non-null param.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPresentationProfiNetSlaveDeviceAService), Name = "PresentationProfiNetSlaveDeviceAService")]
    public class PresentationProfiNetSlaveDeviceAServiceImpl : IPresentationProfiNetSlaveDeviceAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetDevice(JToken param)
        {
            log.Debug("获取PROFINET从站设备...");
            // Working on a clone leaves the caller's record unmodified, including the row the list
            // service is iterating over.
            var deviceJToken = param.DeepClone();
            // TGSDId is read from the original param; a missing key sends null as the request
            // body.
            string tgsdId = param.Value<string>("TGSDId");
            log.Debug("调用业务模块获取GSD设备接入点项");
            JToken itemJToken = null;
            ServerClient.CreateRequest("/Business/Project/GSD/GetDevice", tgsdId)
                .Success((object itemObject) =>
                {
                    log.Debug("业务模块成功获取GSD设备接入点项");
                    itemJToken = itemObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取GSD设备接入点项");
                })
                .Request();
            // A failed or non-JToken response skips the enrichment but still returns the clone.
            if (itemJToken != null)
            {
                string fileName = itemJToken.Value<string>("FileName");
                string dnsCompatibleName = itemJToken.Value<string>("DNSCompatibleName");
                string hardwareRelease = itemJToken.Value<string>("HardwareRelease");
                string softwareRelease = itemJToken.Value<string>("SoftwareRelease");
                string serialNumber = itemJToken.Value<string>("SerialNumber");
                string name = itemJToken.Value<string>("Name");
                string info = itemJToken.Value<string>("Info");
                deviceJToken["FileName"] = fileName;
                deviceJToken["DNSCompatibleName"] = dnsCompatibleName;
                deviceJToken["HardwareRelease"] = hardwareRelease;
                deviceJToken["SoftwareRelease"] = softwareRelease;
                deviceJToken["SerialNumber"] = serialNumber;
                // Name and Info are stored as GSDName and GSDInfo instead of under their own keys,
                // so any Name or Info already on the device record is kept.
                deviceJToken["GSDName"] = name;
                deviceJToken["GSDInfo"] = info;
            }
            log.Debug("获取完成");
            // Fields missing on the item are written as null values, replacing any earlier value
            // under those keys on the clone.
            return deviceJToken;
        }
    }
}
