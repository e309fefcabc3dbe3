/*
 * Adds a PROFINET slave device from a GSD file name and GSD id plus placement and address values.
 * AddDevice fetches the device definition from the hardware configuration module and resolves the
 * position name from the position id when none is given. It writes the IP address and subnet mask
 * into the definition's ETH entry and hands the definition to the device A service, returning the
 * id that service gives back. It returns null without adding anything if the definition or the
 * position cannot be found.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 添加PROFINET从站设备服务C服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSlaveDeviceCService", Type = typeof(IDataLinkProfiNetSlaveDeviceCService))]
    public class DataLinkProfiNetSlaveDeviceCServiceImpl : IDataLinkProfiNetSlaveDeviceCService
    {
        //a logger
        private static ILogger log = LogManager.GetCurrentClassLogger();

        //a server client
        [AppResource] public IEventServerClient ServerClient;

        //a position helper
        [AppResource("DataLinkProfiNetSlaveDevicePositionBBHelper")]
        public IDataLinkProfiNetSlaveDevicePositionBBHelper PositionHelper;

        //a device service
        [AppResource("DataLinkProfiNetSlaveDeviceAService")]
        public IDataLinkProfiNetSlaveDeviceAService DeviceService;

        /// <summary>
        /// 添加PROFINET从站设备
        /// </summary>
        /// <param name="param">参数，需要参见<see cref="IDataLinkProfiNetSlaveDeviceAService.AddDevice"/>对应参数
        /// 加上文件名(FileName(String))</param>
        /// <returns>返回添加的设备Id，添加失败则返回null(String)</returns>
        public string AddDevice(JToken param)
        {
            log.Debug("添加PROFINET从站设备...");
            string deviceId = null;

            var parentId = param.Value<string>("ParentId");
            var pnName = param.Value<string>("PNName");

            var fileName = param.Value<string>("FileName");
            var gsdId = param.Value<string>("GSDId");
            var positionId = param.Value<string>("PositionId");

            var positionName = param.Value<string>("PositionName");

            var ipAddress = param.Value<string>("IPAddress");
            var subNetMask = param.Value<string>("SubNetMask");

            //获取需要添加的PROFINET从站设备
            log.Debug("调用硬件配置模块获取需要添加的PROFINET从站设备");
            // deviceJToken stays null if the request fails or the result is not a JToken;
            // otherwise the fetched object itself is modified below and passed on.
            JToken deviceJToken = null;
            JToken getParam = new JObject();
            getParam["FileName"] = fileName;
            getParam["GSDId"] = gsdId;
            ServerClient.
                CreateRequest("/Hardware/Project/GSD/GetDeviceByGSDId", getParam).
                Success(deviceObject =>
                {
                    log.Debug("硬件配置模块成功获取需要添加的PROFINET从站设备");
                    deviceJToken = deviceObject as JToken;
                }).
                Error(ex => { log.Error(ex, "硬件配置模块未能成功获取需要添加的PROFINET从站设备"); }).
                Request();
            if (deviceJToken == null)
            {
                log.Error("无法获取需要添加的PROFINET从站设备");
                log.Debug("添加完成");
                return null;
            }

            // A supplied position name is used as given; only an empty one triggers the lookup by
            // positionId, and a failed lookup returns null without logging an error.
            if (string.IsNullOrEmpty(positionName))
            {
                JToken position = PositionHelper.GetPosition(positionId);
                if (position == null)
                {
                    log.Debug("添加完成");
                    return null;
                }

                positionName = position.Value<string>("Name");
            }

            // An existing ETH token has its two address fields overwritten; a missing one is
            // created, so the device service receives an ETH entry carrying both fields.
            JToken eth = deviceJToken["ETH"];
            if (eth != null)
            {
                eth["IPAddress"] = ipAddress;
                eth["SubNetMask"] = subNetMask;
            }
            else
            {
                eth = new JObject();
                eth["IPAddress"] = ipAddress;
                eth["SubNetMask"] = subNetMask;
                deviceJToken["ETH"] = eth;
            }

            // addParam carries only the planning ParentId; all device fields travel in
            // deviceJToken, and if the fetched definition has no TGSDId the device service
            // performs its own access point lookup.
            JToken addParam = new JObject();
            addParam["ParentId"] = parentId;
            // An absent PNName in param writes null here, which makes the device service build its
            // default name from the DNS name and position.
            deviceJToken["PNName"] = pnName;
            deviceJToken["PositionId"] = positionId;
            deviceJToken["PositionName"] = positionName;
            deviceId = DeviceService.AddDevice(addParam, deviceJToken);

            log.Debug("添加完成");
            // deviceId is null when the device service could not add the device.
            return deviceId;
        }
    }
}
