/*
 * Removes a PROFINET slave device and the records keyed by its id, in roughly the reverse of the
 * add sequence. DeleteDevice takes the device's Id and ParentId from the token. It deletes the
 * system and plain sub-module hubs and the module list, then the data length reference and preset.
 * It frees the device's position and deletes its slot position list. It then asks the server to
 * delete the GSD file reference and finally the device itself. Server errors are only logged, and
 * no step's result is checked before the next one runs.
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
    /// 删除PROFINET从站设备服务B服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSlaveDeviceBService", Type = typeof(IDataLinkProfiNetSlaveDeviceBService))]
    public class DataLinkProfiNetSlaveDeviceBServiceImpl : IDataLinkProfiNetSlaveDeviceBService
    {
        //a logger
        private static ILogger log = LogManager.GetCurrentClassLogger();

        //a server client
        [AppResource] public IEventServerClient ServerClient;

        //a position releaser
        [AppResource("DataLinkProfiNetSlaveDevicePositionBCReleaser")]
        public IDataLinkProfiNetSlaveDevicePositionBCReleaser PositionReleaser;

        //a data length preset service
        [AppResource("DataLinkProfiNetDataLengthPresetBService")]
        public IDataLinkProfiNetDataLengthPresetBService DataLengthPresetService;

        //a data length reference service
        [AppResource("DataLinkProfiNetDataLengthReferenceBService")]
        public IDataLinkProfiNetDataLengthReferenceBService DataLengthReferenceService;

        //a system sub module hub service
        [AppResource("DataLinkProfiNetSystemSubModuleHubBService")]
        public IDataLinkProfiNetSystemSubModuleHubBService SystemSubModuleHubService;

        //a sub module hub service
        [AppResource("DataLinkProfiNetSubModuleHubBService")]
        public IDataLinkProfiNetSubModuleHubBService SubModuleHubService;

        //a module position releaser
        [AppResource("DataLinkProfiNetModulePositionAReleaser")]
        public IDataLinkProfiNetModulePositionAReleaser ModulePositionReleaser;

        //a module service
        [AppResource("DataLinkProfiNetModuleFService")]
        public IDataLinkProfiNetModuleFService ModuleService;

        /// <summary>
        /// 删除PROFINET从站设备
        /// </summary>
        /// <param name="deviceJToken">从站设备，参见
        /// <see cref="ProfiNetSlaveDevice"/></param>
        public void DeleteDevice(JToken deviceJToken)
        {
            log.Debug("删除PROFINET从站设备...");
            // deviceId keys every child deletion and both server requests; parentId is used only
            // to free the position.
            var deviceId = deviceJToken.Value<string>("Id");
            var parentId = deviceJToken.Value<string>("ParentId");

            //删除各个子模块集线器
            SystemSubModuleHubService.DeleteHubByParentId(deviceId);
            SubModuleHubService.DeleteHubByParentId(deviceId);

            //删除各个模块列表
            ModuleService.DeleteModuleList(deviceId);

            //删除各个数据长度
            DataLengthReferenceService.DeleteReferenceByParentId(deviceId);
            // The reference that points at the preset is removed before the preset itself.
            DataLengthPresetService.DeletePresetByParentId(deviceId);

            //释放位置
            JToken positionParam = new JObject();
            // This is the same ParentId/DataId pair the add service uses when allocating the
            // position, so the allocation made for this device is the one released.
            positionParam["ParentId"] = parentId;
            positionParam["DataId"] = deviceId;
            PositionReleaser.FreePosition(positionParam);

            //删除各个模块位置列表
            ModulePositionReleaser.DeletePositionList(deviceId);

            //删除GSD文件引用
            log.Debug("调用数据库模块删除项目的GSD文件引用");
            // The bare device id string is the request payload here, unlike the JObject sent when
            // the reference was added.
            ServerClient.
                CreateRequest("/Project/GSD/File/DeleteReferenceByDataId", deviceId).
                Success(_ => { log.Debug("数据库模块成功删除项目的GSD文件引用"); }).
                Error(ex => { log.Error(ex, "数据库模块未能成功删除项目的GSD文件引用"); }).
                Request();

            log.Debug("调用数据库模块删除PROFINET从站设备");
            // The device record is deleted last, after every record keyed by its id.
            ServerClient.
                CreateRequest("/ProfiNet/Slave/DeleteDevice", deviceId).
                Success(_ => { log.Debug("数据库模块成功删除PROFINET从站设备"); }).
                Error(ex => { log.Error(ex, "数据库模块未能成功删除PROFINET从站设备"); }).
                Request();

            log.Debug("删除完成");
        }
    }
}
