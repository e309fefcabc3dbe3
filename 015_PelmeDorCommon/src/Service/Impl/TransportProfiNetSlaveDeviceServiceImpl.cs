/*
 * Updates a PROFINET slave device. It renames the device from its position name, updates its
 * network port and, when the device has moved to another position, reallocates the position and
 * renames the hub and module records under it. UpdateDevice sends the database request first, then
 * calls the port service, then reads the device back to find its parent and current position. The
 * position steps run only when both the device and its old position can be read and the old
 * position Id differs from the requested one. Most steps only log their failures, so the later
 * steps still run.
 */
using System;
using System.Linq;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Fluent;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = @"TransportProfiNetSlaveDeviceService", Type = typeof(ITransportProfiNetSlaveDeviceService))]
    public class TransportProfiNetSlaveDeviceServiceImpl : ITransportProfiNetSlaveDeviceService
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource(@"DataLinkProfiNetSlaveDeviceHelper")]
        public IDataLinkProfiNetSlaveDeviceHelper DeviceHelper;

        /// <summary>
        /// The four position helpers split the work: A finds the position holding the device, B
        /// frees a position, C allocates one, and D reads a position by Id.
        /// </summary>
        [AppResource(@"TransportProfiNetSlaveDevicePositionAHelper")]
        public ITransportProfiNetSlaveDevicePositionAHelper PositionAHelper;

        [AppResource(@"TransportProfiNetSlaveDevicePositionBHelper")]
        public ITransportProfiNetSlaveDevicePositionBHelper PositionBHelper;

        [AppResource(@"TransportProfiNetSlaveDevicePositionCHelper")]
        public ITransportProfiNetSlaveDevicePositionCHelper PositionCHelper;

        [AppResource(@"TransportProfiNetSlaveDevicePositionDHelper")]
        public ITransportProfiNetSlaveDevicePositionDHelper PositionDHelper;

        [AppResource(@"TransportProfiNetSlaveETHPortService")]
        public ITransportProfiNetSlaveETHPortService ETHService;

        [AppResource(@"DataLinkProfiNetSystemSubModuleHubRefreshService")]
        public IDataLinkProfiNetSystemSubModuleHubRefreshService SystemSubModuleHubService;

        [AppResource(@"DataLinkProfiNetSubModuleHubRefreshService")]
        public IDataLinkProfiNetSubModuleHubRefreshService SubModuleHubService;

        [AppResource(@"DataLinkProfiNetModuleRefreshCService")]
        public IDataLinkProfiNetModuleRefreshCService ModuleService;

        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="param">设备Id，位置Id，位置名称，PROFINET名称，IP地址，子网掩码</param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改PROFINET从站设备...");

            string deviceId = param.Value<string>("DeviceId");
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");
            string pnName = param.Value<string>("PNName");
            string iPAddress = param.Value<string>("IPAddress");
            string subNetMask = param.Value<string>("SubNetMask");
            // With no PositionName given, the name is read from the current record for PositionId;
            // if that record cannot be read, the method returns before changing anything, though
            // it still logs completion.
            if (string.IsNullOrEmpty(positionName))
            {
                JToken currentPositionJToken = this.PositionDHelper.GetPosition(positionId);
                if (currentPositionJToken == null)
                {
                    log.Debug("修改完成");
                    return;
                }
                positionName = currentPositionJToken.Value<string>("Name");
            }
            string positionNameRange = positionName;
            // Names shorter than two characters are zero-padded in the device name only: "5" gives
            // Name "PN05" but Description "ProfiNet Slave Device(5)"; "12" gives "PN12"; an empty
            // name gives "PN00".
            if (positionName.Length < 2)
            {
                positionNameRange = positionName.PadLeft(2, '0');
            }
            StringBuilder nameBuilder = new StringBuilder(@"PN");
            nameBuilder.Append(positionNameRange);
            string name = nameBuilder.ToString();
            StringBuilder descriptionBuilder = new StringBuilder(@"ProfiNet Slave Device(");
            descriptionBuilder.Append(positionName);
            descriptionBuilder.Append(@")");
            string description = descriptionBuilder.ToString();

            log.Debug("调用数据库模块修改PROFINET从站设备");
            // Only the PN name, Name and Description go to the device request; the IP settings go
            // to the port service instead.
            JToken param1 = new JObject();
            param1["DeviceId"] = deviceId;
            param1["PNName"] = pnName;
            param1["Name"] = name;
            param1["Description"] = description;
            // A failed device update is only logged, so the port and position steps below still
            // run.
            ServerClient.CreateRequest("/ProfiNet/Slave/UpdateDevice", param1)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改PROFINET从站设备");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET从站设备");
                })
                .Request();

            JToken param2 = new JObject();
            param2["ParentId"] = deviceId;
            param2["IPAddress"] = iPAddress;
            param2["SubNetMask"] = subNetMask;
            // The port is updated whether or not the device update succeeded, and before the
            // position check.
            this.ETHService.UpdatePortByParentId(param2);

            log.Debug("获取需要修改的PROFINET从站设备");
            // The device is read back to get its ParentId, which the position lookup needs
            // alongside the device Id sent as DataId.
            JToken deviceJToken = this.DeviceHelper.GetDevice(deviceId);
            if (deviceJToken == null)
            {
                log.Error("无法获取需要修改的PROFINET从站设备");
            }
            else
            {
                string parentId = deviceJToken.Value<string>("ParentId");

                log.Debug("获取旧的PROFINET从站设备的位置");
                JToken positionParam = new JObject();
                positionParam["ParentId"] = parentId;
                positionParam["DataId"] = deviceId;
                JToken positionJToken = this.PositionAHelper.GetPositionByDataId(positionParam);
                if (positionJToken == null)
                {
                    log.Error("无法获取旧的PROFINET从站设备的位置");
                }
                else
                {
                    string oldPositionId = positionJToken.Value<string>("Id");
                    // This comparison decides whether the device has moved. An equal Id skips the
                    // reallocation and the hub and module renames, even though the device's Name
                    // and Description have already been rewritten above.
                    if (oldPositionId == positionId)
                    {
                        log.Debug("未修改PROFINET从站设备的位置");
                    }
                    else
                    {
                        // The old position is freed only once the new one is allocated, so a
                        // failed allocation leaves the device where it was.
                        JToken positionParam1 = new JObject();
                        positionParam1["PositionId"] = positionId;
                        positionParam1["DataId"] = deviceId;
                        this.PositionCHelper.AllocPosition(positionParam1);

                        this.PositionBHelper.FreePosition(oldPositionId);

                        // All three child updates get the same ParentId, Name and Description,
                        // each in its own new JObject, so no service receives a token another
                        // service has already been handed.
                        JToken moduleParam1 = new JObject();
                        moduleParam1["ParentId"] = deviceId;
                        moduleParam1["Name"] = name;
                        moduleParam1["Description"] = description;
                        this.SystemSubModuleHubService.UpdateHubByParentId(moduleParam1);

                        JToken moduleParam2 = new JObject();
                        moduleParam2["ParentId"] = deviceId;
                        moduleParam2["Name"] = name;
                        moduleParam2["Description"] = description;
                        this.SubModuleHubService.UpdateHubByParentId(moduleParam2);

                        JToken moduleParam3 = new JObject();
                        moduleParam3["ParentId"] = deviceId;
                        moduleParam3["Name"] = name;
                        moduleParam3["Description"] = description;
                        this.ModuleService.UpdateModuleList(moduleParam3);
                    }
                }
            }

            log.Debug("修改完成");
        }
    }
}
