/*
 * Refreshes the variables of a ModbusRTU device. It fills in missing device and group details,
 * passes the whole parameter to the transport variable service, then flushes one storage area per
 * configured function code. When ParentName is absent, the device name and the global group name
 * are fetched and written back into param, so the transport call and every area flush see the same
 * values. Each area is found by the parent id and the function code's Value, and its id is passed
 * to the area service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service.Impl {
    /// <summary>
    /// 表示 PresentationModBusRTUVariableService 接口的实现。
    /// </summary>
    [AppService(Names = new string[] { "PresentationModBusRTUVariableService" }, Types = new Type[] { typeof(IPresentationModBusRTUVariableService) })]
    public class PresentationModBusRTUVariableServiceImpl : IPresentationModBusRTUVariableService {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// 变量传输管理模块函数。
        /// </summary>
        [AppResource("TransportModBusVariableService")]
        public ITransportModBusVariableService TransportVariableService = null;

        // Receives one FlushArea call per function code after the variables are updated.
        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService = null;

        /// <summary>
        /// 功能码配置函数。
        /// </summary>
        [AppResource("ModBusFunctionCodeConfigService")]
        public IModBusFunctionCodeConfigService FunctionCodeService = null;

        /// <summary>
        /// 修改MODBUS RTU变量列表。
        /// </summary>
        /// <param name="param">修改MODBUS RTU变量列表参数。</param>
        public void UpdateVariableList(JToken param) {
            log.Debug("修改MODBUS RTU变量列表...");
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string gGroupId = param.Value<string>("GGroupId");
            string gGroupName = param.Value<string>("GGroupName");
            // Only a missing or empty ParentName triggers the lookups. Callers that pass it, as
            // AddDevice does, skip both requests and keep their own group fields.
            if (parentName == null || parentName.Length < 1) {
                log.Debug("调用数据库模块获取ModbusRTU设备");
                string deviceName = null;
                this.ServerClient.CreateRequest("/ModbusRTU/GetDevice", parentId)
                    .Success(slaveObject => {
                        log.Debug("数据库模块成功获取ModbusRTU设备");
                        JToken slave = slaveObject as JToken;
                        deviceName = slave.Value<string>("Name");
                    })
                    .Error(ex => {
                        throw new Exception("数据库模块未能成功获取ModbusRTU设备", ex);
                    })
                    .Request();
                // The group id is set to the device id and the description is fixed to ModbusRTU,
                // whatever param held before.
                gGroupId = parentId;
                parentName = deviceName;
                parentDescription = "ModbusRTU";
                log.Debug("获取父项的全局变量分组");
                this.ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                    .Success(gGroupObject => {
                        log.Debug("成功获取父项的全局变量分组");
                        JToken gGroup = gGroupObject as JToken;
                        gGroupName = gGroup.Value<string>("Name");
                    })
                    .Error(ex => {
                        throw new Exception("无法获取父项的全局变量分组", ex);
                    })
                    .Request();
                // Writing back into param changes the caller's token and lets
                // TransportVariableService read the filled-in values.
                param["ParentName"] = parentName;
                param["ParentDescription"] = parentDescription;
                param["GGroupId"] = gGroupId;
                param["GGroupName"] = gGroupName;
            }
            // Variables are updated before any area is flushed.
            this.TransportVariableService.UpdateVariableList(param);
            log.Debug("刷新MODBUS存储区域列表");
            JArray codeJArray = this.FunctionCodeService.GetCodeList();
            // There is one lookup and one FlushArea call per function code, so a list of three
            // codes gives three of each.
            foreach (JToken functionCode in codeJArray) {
                string functionCodeName = functionCode.Value<string>("Value");
                log.Debug("调用数据库模块获取MODBUS存储区域");
                string modbusAreaId = null;
                JToken getModBusStorageAreaByNameParam = new JObject();
                getModBusStorageAreaByNameParam["ParentId"] = parentId;
                // The code's Value string is used as the area name under this device.
                getModBusStorageAreaByNameParam["Name"] = functionCodeName;
                this.ServerClient.CreateRequest("/ModBusStorageArea/GetAreaByName", getModBusStorageAreaByNameParam)
                    .Success(modbusAreaObject => {
                        log.Debug("数据库模块成功获取MODBUS存储区域");
                        JToken modbusArea = modbusAreaObject as JToken;
                        modbusAreaId = modbusArea.Value<string>("Id");
                    })
                    .Error(ex => {
                        throw new Exception("数据库模块未能成功获取MODBUS存储区域", ex);
                    })
                    .Request();
                log.Debug("刷新ModBus存储区域");
                JToken flushAreaParam = new JObject();
                flushAreaParam["ParentName"] = parentName;
                flushAreaParam["ParentDescription"] = parentDescription;
                flushAreaParam["GGroupId"] = gGroupId;
                flushAreaParam["GGroupName"] = gGroupName;
                // No ParentId is sent; the area is identified by its id alone.
                flushAreaParam["ModBusStorageAreaId"] = modbusAreaId;
                this.DataLinkAreaService.FlushArea(flushAreaParam);
            }
            log.Debug("修改完成");
        }

    }
}
