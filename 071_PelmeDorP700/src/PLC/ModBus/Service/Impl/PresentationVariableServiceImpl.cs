/*
 * Refreshes a MODBUS slave device's variable list, then flushes the storage area of each
 * configured function code. When the incoming param has no ParentName, the method first rebuilds
 * the parent's display name, description and global group. It does this through a chain of
 * event-server lookups: device, PLC position, COM port, slave device, slave position and group,
 * where each lookup is keyed by an id that an earlier reply set. The completed param goes to
 * TransportVariableService. Then, for each function code, the area id and its memory group are
 * looked up and handed with the parent fields to DataLinkAreaService.FlushArea.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.P700.PLC.ModBus.Service.Impl
{
    /// <summary>
    /// Registered under the name that ModBusPLCVariableBusinessServiceImpl asks for in its
    /// AppResource attribute, which is how that class reaches this one.
    /// </summary>
    [AppService(Names = new string[] { "PresentationModBusPLCVariableService" }, Types = new Type[] {
        typeof(IPresentationVariableService)
    })]
    public class PresentationVariableServiceImpl : IPresentationVariableService
    {
        // Sends every lookup in this class; each request names a route and a payload, and its
        // reply goes to a Success or Error callback.
        [AppResource]
        public IEventServerClient ServerClient;

        // Receives the caller's param after the parent fields have been filled in, before any
        // storage area is flushed.
        [AppResource("TransportModBusVariableService")]
        public ITransportModBusVariableService TransportVariableService;

        // Receives one FlushArea call for each entry in the function code list.
        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService;

        // Supplies the function code list; each entry gives the Value used as the area name and
        // the StorageArea it belongs to.
        [AppResource("ModBusFunctionCodeConfigService")]
        public IModBusFunctionCodeConfigService FunctionCodeService;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        // param is changed in place: when ParentName is null or empty, its ParentName,
        // ParentDescription, GGroupId and GGroupName are overwritten. ParentId must be present,
        // because every lookup and every area search below starts from it.
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改MODBUS从站变量列表...");

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            // The caller's GGroupId and GGroupName are kept only when ParentName is present;
            // otherwise both are replaced further down.
            string gGroupId = param.Value<string>("GGroupId");
            string gGroupName = param.Value<string>("GGroupName");

            // 用户默认打开从站设备的变量列表时，从站设备变量列表刷新
            if (parentName == null || parentName.Length < 1)
            {
                // 调用数据仓库模块，获取MODBUS设备
                log.Debug("调用数据库模块获取MODBUS设备");
                // comId is the MODBUS device's ParentId; later steps use it both as the parent in
                // the PLC position lookup and as the COM port id.
                string comId = null;
                ServerClient.CreateRequest("/ModBusDevice/GetDevice", parentId)
                    .Success((modbusDeviceObject) =>
                    {
                        log.Debug("数据库模块成功获取从站设备");
                        JToken modbusDevice = modbusDeviceObject as JToken;
                        comId = modbusDevice.Value<string>("ParentId");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("数据库模块未能成功获取MODBUS设备", ex);
                    }).Request();

                // 调用公共模块，获取MODBUS设备的位置
                log.Debug("获取MODBUS设备的位置");
                string plcPositionName = null;

                JToken plcPositionParam = new JObject();
                // The position record is found by its parent (comId), the fixed category "PLC" and
                // the device's own id.
                plcPositionParam["ParentId"] = comId;
                plcPositionParam["Category"] = "PLC";
                plcPositionParam["DataId"] = parentId;

                ServerClient.CreateRequest("/Position/GetResourceByDataId", plcPositionParam)
                    .Success((plcPositionObject) =>
                    {
                        log.Debug("成功获取MODBUS设备的位置");
                        JToken plcPosition = plcPositionObject as JToken;
                        plcPositionName = plcPosition.Value<string>("Name");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取MODBUS设备的位置", ex);
                    }).Request();

                // 调用数据仓库模块，获取MODBUS串行端口
                log.Debug("获取MODBUS串行端口");
                // The port's OrderNumber becomes the C part of the name, and its ParentId is the
                // slave device looked up next, so the chain climbs from device to port to slave
                // device.
                int comOrderNumber = 0;
                string slaveDeviceId = null;

                ServerClient.CreateRequest("/ModBusCOMPort/GetPort", comId)
                    .Success((comObject) =>
                    {
                        log.Debug("成功获取MODBUS串行端口");
                        JToken com = comObject as JToken;
                        comOrderNumber = com.Value<int>("OrderNumber");
                        slaveDeviceId = com.Value<string>("ParentId");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取MODBUS串行端口", ex);
                    }).Request();

                // 调用数据仓库模块，获取从站设备
                log.Debug("获取从站设备");
                // grandParentId, the slave device's ParentId, serves as the parent in the slave
                // position lookup; deviceTypeName goes into the name.
                string grandParentId = null;
                string deviceTypeName = null;

                ServerClient.CreateRequest("/Slave/GetDevice", slaveDeviceId)
                    .Success((slaveDeviceObject) =>
                    {
                        log.Debug("成功获取从站设备");
                        JToken slaveDevice = slaveDeviceObject as JToken;
                        deviceTypeName = slaveDevice.Value<string>("DeviceTypeName");
                        grandParentId = slaveDevice.Value<string>("ParentId");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取从站设备", ex);
                    }).Request();

                // 调用公共模块，获取从站设备的位置
                log.Debug("获取从站位置");
                string positionName = null;

                JToken param3 = new JObject();
                param3["ParentId"] = grandParentId;
                param3["Category"] = "Slave";
                param3["DataId"] = slaveDeviceId;

                // The lookup has the same shape as the PLC position lookup, but it uses the
                // "Slave" category and the slave device's ids.
                ServerClient.CreateRequest("/Position/GetResourceByDataId", param3)
                    .Success((positionObject) =>
                    {
                        log.Debug("成功获取从站位置");
                        JToken position = positionObject as JToken;
                        positionName = position.Value<string>("Name");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取从站位置", ex);
                    }).Request();

                // 刷新缓冲区的从站设备信息
                gGroupId = parentId;

                // PadLeft(2, '0') only widens a one-character position. For example, positionName
                // "3", deviceTypeName "X", comOrderNumber 2 and plcPositionName "5" give
                // "A03_X_C2_S5" and the description "LOC(3) COM(2) Device(5)". A position of "12"
                // stays "12".
                parentName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName + "_C" + comOrderNumber + "_S" + plcPositionName;
                parentDescription = "LOC(" + positionName + ") COM(" + comOrderNumber + ") Device(" + plcPositionName + ")";

                // 调用公共模块获取从站设备的全局变量分组
                log.Debug("获取父项的全局变量分组");
                // The group is looked up by the device id, which matches gGroupId having just been
                // set to parentId.
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                    .Success((gGroupObject) =>
                    {
                        log.Debug("成功获取父项的全局变量分组");
                        JToken gGroup = gGroupObject as JToken;
                        gGroupName = gGroup.Value<string>("Name");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取父项的全局变量分组", ex);
                    }).Request();

                // The rebuilt values are written back into the caller's param, so the transport
                // call below and the caller both see them.
                param["ParentName"] = parentName;
                param["ParentDescription"] = parentDescription;
                param["GGroupId"] = gGroupId;
                param["GGroupName"] = gGroupName;
            }

            // 刷新MODBUS变量列表
            TransportVariableService.UpdateVariableList(param);

            // 刷新所有功能码的存储区域

            log.Debug("刷新MODBUS存储区域列表");
            // Each function code gets its own area lookup, memory group lookup and flush; an empty
            // list means no area is flushed.
            JArray funcList = FunctionCodeService.GetCodeList();

            foreach (JToken funcObject in funcList)
            {
                // The code's Value is also the Name of its storage area under this parent.
                string funcCode = funcObject.Value<string>("Value");
                string storageArea = funcObject.Value<string>("StorageArea"); ;

                // 调用数据仓库模块，获取MODBUS存储区域
                log.Debug("调用数据库模块获取MODBUS存储区域");
                string modbusAreaId = null;

                // The area is found by its parent device and its name, which is the function code.
                JToken getAreaParam = new JObject();
                getAreaParam["ParentId"] = parentId;
                getAreaParam["Name"] = funcCode;

                ServerClient.CreateRequest("/ModBusStorageArea/GetAreaByName", getAreaParam)
                    .Success((modbusAreaObject) =>
                    {
                        log.Debug("数据库模块成功获取MODBUS存储区域");
                        JToken modbusArea = modbusAreaObject as JToken;
                        modbusAreaId = modbusArea.Value<string>("Id");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("数据库模块未能成功获取MODBUS存储区域", ex);
                    }).Request();

                // 调用公共模块，获取MODBUS存储区域的内存分组
                log.Debug("获取MODBUS存储区域的内存分组");
                string modbusStorageAreaMBlockId = null;

                // The memory group is keyed by the area id found above, the code's StorageArea and
                // the fixed category "ModBus".
                JToken param5 = new JObject();
                param5["DataId"] = modbusAreaId;
                param5["StorageArea"] = storageArea;
                param5["Category"] = "ModBus";

                ServerClient.CreateRequest("/TMMM/GetGroupByKey", param5)
                    .Success((mBlockObject) =>
                    {
                        log.Debug("成功获取MODBUS存储区域的内存分组");
                        JToken mBlock = mBlockObject as JToken;
                        modbusStorageAreaMBlockId = mBlock.Value<string>("Id");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取MODBUS存储区域的内存分组", ex);
                    }).Request();

                // 刷新ModBus存储区域
                log.Debug("刷新ModBus存储区域");
                // Each flush gets a new object: the parent fields, which are the same for every
                // code, plus the area id, storage area and memory group found for this code.
                JToken param6 = new JObject();
                param6["ParentName"] = parentName;
                param6["ParentDescription"] = parentDescription;
                param6["GGroupId"] = gGroupId;
                param6["GGroupName"] = gGroupName;
                param6["ModBusStorageAreaId"] = modbusAreaId;
                param6["StorageArea"] = storageArea;
                param6["ModBusStorageAreaMBlockId"] = modbusStorageAreaMBlockId;

                DataLinkAreaService.FlushArea(param6);
            }

            log.Debug("修改完成");
        }

    }
}
