/*
 * Creates, updates and deletes ModbusRTU slave devices by sending JSON requests through the event
 * server client and by calling the injected property, storage-area, variable and device-helper
 * services. AddDeviceList numbers each device and passes it to AddDevice. AddDevice stores the
 * device row, then its byte-order and function-code properties, its storage areas, a global
 * variable group keyed by the device id, and finally the variables built from the device's
 * GroupList. UpdateDevice needs the device's existing group before it rewrites the row, the group
 * and the variable list. DeleteDeviceList and the string overload of DeleteDevice look devices up
 * and pass each one to the JToken overload, which removes the group, the properties and the row.
 * Each request reports back only through its Success and Error callbacks, so results are read from
 * captured locals after Request() returns.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service.Impl {
    /// <summary>
    /// 表示 DataLinkModbusRTUDeviceService 接口的实现类。
    /// </summary>
    [AppService(Name = "DataLinkModbusRTUDeviceService", Type = typeof(IDataLinkModbusRTUDeviceService))]
    public class DataLinkModbusRTUDeviceServiceImpl : IDataLinkModbusRTUDeviceService {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sends every route request in this class, and no member checks it for null, so it must be
        /// set before any method runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = null;

        /// <summary>
        /// Used only by AddDevice, to turn the converted storage areas into variables under the new
        /// device's group.
        /// </summary>
        [AppResource("PresentationModBusRTUVariableService")]
        public IPresentationModBusRTUVariableService PresentationVariableService = null;

        /// <summary>
        /// Converts a device's GroupList into the area array that is handed to
        /// PresentationVariableService.
        /// </summary>
        [AppResource("ModBusDeviceHelper")]
        public IModBusDeviceHelper DeviceHelper = null;

        /// <summary>
        /// Stores the byte-order, string and write-function-code settings that AddDevice builds for
        /// a new device.
        /// </summary>
        [AppResource("DataLinkModBusPropertyService")]
        public IDataLinkModBusPropertyService DataLinkPropertyService = null;

        /// <summary>
        /// Creates the storage areas of a new device, given only the device id as ParentId.
        /// </summary>
        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService = null;

        /// <summary>
        /// Rebuilds the device's variable list after UpdateDevice has changed the device's name or
        /// description.
        /// </summary>
        [AppResource("DataLinkModBusVariableService")]
        public IDataLinkModBusVariableService DataLinkVariableService = null;

        /// <summary>
        /// 添加ModbusRTU设备列表。
        /// </summary>
        /// <param name="addDeviceListParam">添加ModbusRTU设备列表参数。</param>
        /// <param name="deviceJArray">ModbusRTU设备的Json数组。</param>
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray) {
            log.Debug("添加ModbusRTU设备列表...");
            // ParentId and DeviceType are passed on as read, even when missing; only Brand and
            // CreateTime get defaults.
            string parentId = addDeviceListParam.Value<string>("ParentId");
            string brand = addDeviceListParam.Value<string>("Brand");
            string deviceType = addDeviceListParam.Value<string>("DeviceType");
            string createTime = addDeviceListParam.Value<string>("CreateTime");
            // A missing or empty brand falls back to Modbus, and that one value is shared by every
            // device in the list.
            if (brand == null || brand.Length < 1) {
                brand = "Modbus";
            }
            // The timestamp is taken once, formatted to 17 digits down to milliseconds, so all
            // devices added in one call share the same CreateTime.
            if (createTime == null || createTime.Length < 1) {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            JToken addDeviceParam = new JObject();
            addDeviceParam["ParentId"] = parentId;
            addDeviceParam["Brand"] = brand;
            addDeviceParam["DeviceType"] = deviceType;
            addDeviceParam["CreateTime"] = createTime;
            // OrderNumber is the device's position in the array: the first device gets 0 and the
            // third gets 2. Any OrderNumber already in the input is overwritten.
            int orderNumber = 0;
            foreach (JToken device in deviceJArray) {
                // The number is written into the caller's own JArray entries, so the caller sees
                // the change.
                device["OrderNumber"] = orderNumber;
                orderNumber++;
                // Each device receives its own deep copy of the shared parameters. An exception
                // from AddDevice ends the loop, and devices added earlier stay stored.
                this.AddDevice(addDeviceParam.DeepClone(), device);
            }
            log.Debug("添加完成");
        }


        /// <summary>
        /// 添加ModbusRTU设备。
        /// </summary>
        /// <param name="addDeviceParam">添加ModbusRTU设备参数。</param>
        /// <param name="deviceJToken">ModbusRTU设备的Json令牌。</param>
        /// <returns>添加ModbusRTU设备的ID。</returns>
        public string AddDevice(JToken addDeviceParam, JToken deviceJToken) {
            log.Debug("添加Modbus PLC设备...");
            string parentId = addDeviceParam.Value<string>("ParentId");
            string brand = addDeviceParam.Value<string>("Brand");
            string deviceType = addDeviceParam.Value<string>("DeviceType");
            string createTime = addDeviceParam.Value<string>("CreateTime");
            // This repeats AddDeviceList's default, so direct callers also get Modbus when no
            // brand is given.
            if (brand == null || brand.Length < 1) {
                brand = "Modbus";
            }
            string name = deviceJToken.Value<string>("Name");
            string slaveId = deviceJToken.Value<string>("SlaveId");
            string timeout = deviceJToken.Value<string>("Timeout");
            string interval = deviceJToken.Value<string>("Interval");
            // Interval defaults to 1000 and ScanRate to 10 when they are missing or empty. SlaveId
            // and Timeout get no default and may be sent as null.
            if (string.IsNullOrEmpty(interval)) {
                interval = "1000";
            }
            string scanRate = deviceJToken.Value<string>("ScanRate");
            if (string.IsNullOrEmpty(scanRate)) {
                scanRate = "10";
            }
            bool changed = false;
            // A missing Changed or OrderNumber reads as false or 0.
            changed = deviceJToken.Value<bool>("Changed");
            int orderNumber = deviceJToken.Value<int>("OrderNumber");
            string description = deviceJToken.Value<string>("Description");
            // GroupList is used only when it is a JArray; any other shape becomes null, and then
            // no variables are added.
            JArray addressGroups = deviceJToken["GroupList"] as JArray;
            if (createTime == null || createTime.Length < 1) {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            // The global variable group is named after the device itself, so device Pump1 gets
            // group Pump1.
            string gGroupName = name;
            log.Debug("调用数据库模块添加PLC设备");
            string deviceId = null;
            JToken addModBusRTUDeviceParam = new JObject();
            addModBusRTUDeviceParam["ParentId"] = parentId;
            addModBusRTUDeviceParam["Name"] = name;
            addModBusRTUDeviceParam["Brand"] = brand;
            addModBusRTUDeviceParam["DeviceType"] = deviceType;
            addModBusRTUDeviceParam["SlaveId"] = slaveId;
            addModBusRTUDeviceParam["Timeout"] = timeout;
            addModBusRTUDeviceParam["Interval"] = interval;
            addModBusRTUDeviceParam["ScanRate"] = scanRate;
            addModBusRTUDeviceParam["Changed"] = changed;
            addModBusRTUDeviceParam["CreateTime"] = createTime;
            addModBusRTUDeviceParam["OrderNumber"] = orderNumber;
            addModBusRTUDeviceParam["Description"] = description;
            // The row is created first because its returned id becomes ParentId, DataId and
            // GGroupId for every later step.
            this.ServerClient.CreateRequest("/ModbusRTU/AddDevice", addModBusRTUDeviceParam)
                .Success(deviceIdObject => {
                    log.Debug("数据库模块成功添加ModbusRTU设备");
                    deviceId = deviceIdObject as string;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功添加ModbusRTU设备");
                })
                .Request();
            // deviceId is set only by the Success callback, and only when the reply is a string. A
            // failed request or an empty id stops here, before any properties, areas or group are
            // created.
            if (deviceId == null || deviceId.Length < 1) {
                throw new NullReferenceException("无法添加ModbusRTU设备");
            }
            log.Debug("添加ModbusRTU设备属性");
            // Defaults are order 1 for 16-, 32- and 64-bit values and for strings, string encoding
            // 0, write-single-coil code 5 and write-single-register code 6, the standard Modbus
            // function codes.
            string byte16Order = deviceJToken.Value<string>("Byte16Order");
            if (string.IsNullOrEmpty(byte16Order)) {
                byte16Order = "1";
            }
            string byte32Order = deviceJToken.Value<string>("Byte32Order");
            if (string.IsNullOrEmpty(byte32Order)) {
                byte32Order = "1";
            }
            string byte64Order = deviceJToken.Value<string>("Byte64Order");
            if (string.IsNullOrEmpty(byte64Order)) {
                byte64Order = "1";
            }
            string stringOrder = deviceJToken.Value<string>("StringOrder");
            if (string.IsNullOrEmpty(stringOrder)) {
                stringOrder = "1";
            }
            string stringEncode = deviceJToken.Value<string>("StringEncode");
            if (string.IsNullOrEmpty(stringEncode)) {
                stringEncode = "0";
            }
            string writeSingleCoilCode = deviceJToken.Value<string>("WriteSingleCoilCode");
            if (string.IsNullOrEmpty(writeSingleCoilCode)) {
                writeSingleCoilCode = "5";
            }
            string writeSingleHoldCode = deviceJToken.Value<string>("WriteSingleHoldCode");
            if (string.IsNullOrEmpty(writeSingleHoldCode)) {
                writeSingleHoldCode = "6";
            }
            JToken addModBusRTUDevicePropertyParam = new JObject();
            addModBusRTUDevicePropertyParam["ParentId"] = deviceId;
            addModBusRTUDevicePropertyParam["Byte16Order"] = byte16Order;
            addModBusRTUDevicePropertyParam["Byte32Order"] = byte32Order;
            addModBusRTUDevicePropertyParam["Byte64Order"] = byte64Order;
            addModBusRTUDevicePropertyParam["StringOrder"] = stringOrder;
            addModBusRTUDevicePropertyParam["StringEncode"] = stringEncode;
            addModBusRTUDevicePropertyParam["WriteSingleCoilCode"] = writeSingleCoilCode;
            addModBusRTUDevicePropertyParam["WriteSingleHoldCode"] = writeSingleHoldCode;
            // These two service calls have no callbacks here, so an exception from either one
            // leaves the device row already stored.
            this.DataLinkPropertyService.AddProperty(addModBusRTUDevicePropertyParam);
            log.Debug("添加ModbusRTU存储区域列表");
            JToken addModBusRTUAreaListParam = new JObject();
            addModBusRTUAreaListParam["ParentId"] = deviceId;
            this.DataLinkAreaService.AddAreaList(addModBusRTUAreaListParam);
            log.Debug("调用全局变量管理模块添加ModbusRTU设备的全局变量分组");
            JToken addModBusRTUModbusRTUDeviceGGroupParam = new JObject();
            addModBusRTUModbusRTUDeviceGGroupParam["DataId"] = deviceId;
            addModBusRTUModbusRTUDeviceGGroupParam["Name"] = gGroupName;
            addModBusRTUModbusRTUDeviceGGroupParam["Category"] = "ModBusSlave";
            addModBusRTUModbusRTUDeviceGGroupParam["Description"] = "MODBUS_RTU从站设备全局变量分组";
            // A failed group request is only logged. AddDevice still goes on to add variables that
            // name this device id as their group id.
            this.ServerClient.CreateRequest("/CALVOMEX/AddGroup", addModBusRTUModbusRTUDeviceGGroupParam)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功添加PLC设备的全局变量分组");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功添加PLC设备的全局变量分组");
                })
                .Request();
            // Variables are added only when GroupList is non-empty and the helper turns it into at
            // least one area.
            if (addressGroups != null && addressGroups.Count > 0) {
                JArray areaJArray = this.DeviceHelper.ToAreaList(addressGroups);
                if (areaJArray != null && areaJArray.Count > 0) {
                    log.Debug("添加MODBUS变量列表");
                    JToken addModBusRTUVariableListParam = new JObject();
                    addModBusRTUVariableListParam["ParentId"] = deviceId;
                    addModBusRTUVariableListParam["ParentName"] = name;
                    addModBusRTUVariableListParam["ParentDescription"] = description;
                    // The device id also serves as the global variable group id, matching the
                    // DataId given to the group above.
                    addModBusRTUVariableListParam["GGroupId"] = deviceId;
                    addModBusRTUVariableListParam["GGroupName"] = gGroupName;
                    addModBusRTUVariableListParam["AreaList"] = areaJArray;
                    this.PresentationVariableService.UpdateVariableList(addModBusRTUVariableListParam);
                }
            }
            log.Debug("添加完成");
            return deviceId;
        }

        /// <summary>
        /// 更新ModbusRTU设备。
        /// </summary>
        /// <param name="param">更新ModbusRTU设备参数。</param>
        public void UpdateDevice(JToken param) {
            log.Debug("修改ModbusRTU设备...");
            // Unlike AddDevice, no field gets a default here, so a missing Interval or ScanRate is
            // sent as null.
            string deviceId = param.Value<string>("DeviceId");
            string name = param.Value<string>("Name");
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            string interval = param.Value<string>("Interval");
            string scanRate = param.Value<string>("ScanRate");
            bool changed = param.Value<bool>("Changed");
            string description = param.Value<string>("Description");
            // DeviceId is preferred; Id is read only when DeviceId is missing or empty.
            if (deviceId == null || deviceId.Length < 1) {
                deviceId = param.Value<string>("Id");
            }
            log.Debug("调用全局变量分组模块获取ModbusRTU设备的全局变量分组");
            JToken gGroupJToken = null;
            // The group is fetched before anything is written, so a device without a group is
            // rejected with nothing changed.
            this.ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", deviceId)
                .Success(gGroupObject => {
                    log.Debug("全局变量分组模块成功获取ModbusRTU设备的全局变量分组");
                    gGroupJToken = gGroupObject as JToken;
                })
                .Error(ex => {
                    log.Error(ex, "全局变量分组模块未能成功获取ModbusRTU设备的全局变量分组");
                })
                .Request();
            if (gGroupJToken == null) {
                throw new NullReferenceException("无法获取ModbusRTU设备的全局变量分组");
            }
            log.Debug("调用数据库模块修改ModbusRTU设备");
            JToken updateModBusRTUDeviceParam = new JObject();
            updateModBusRTUDeviceParam["DeviceId"] = deviceId;
            updateModBusRTUDeviceParam["Name"] = name;
            updateModBusRTUDeviceParam["SlaveId"] = slaveId;
            updateModBusRTUDeviceParam["Timeout"] = timeout;
            updateModBusRTUDeviceParam["Interval"] = interval;
            updateModBusRTUDeviceParam["ScanRate"] = scanRate;
            updateModBusRTUDeviceParam["Changed"] = changed;
            updateModBusRTUDeviceParam["Description"] = description;
            bool deviceUpdated = false;
            this.ServerClient.CreateRequest("/ModbusRTU/UpdateDevice", updateModBusRTUDeviceParam)
                .Success(_ => {
                    log.Debug("数据库模块成功修改ModbusRTU设备");
                    deviceUpdated = true;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功修改ModbusRTU设备");
                })
                .Request();
            // A failed row update throws before the group or the variables are touched.
            if (!deviceUpdated) {
                throw new InvalidOperationException("无法修改ModbusRTU设备");
            }
            log.Debug("调用全局变量管理模块修改ModbusRTU设备的全局变量分组");
            // The fetched group is deep-copied and only its Name and Description are replaced, so
            // its other fields go back unchanged. The name gets a prefix: Pump1 becomes
            // ModbusRTU_Pump1.
            JToken updateModBusRTUDeviceGGroup = gGroupJToken.DeepClone();
            updateModBusRTUDeviceGGroup["Name"] = "ModbusRTU_" + name;
            updateModBusRTUDeviceGGroup["Description"] = description;
            this.ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", updateModBusRTUDeviceGGroup)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功修改ModbusRTU设备的全局变量分组");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功修改ModbusRTU设备的全局变量分组");
                })
                .Request();
            log.Debug("刷新MODBUS变量列表");
            JToken flushVariableListParam = new JObject();
            flushVariableListParam["ParentId"] = deviceId;
            flushVariableListParam["ParentName"] = name;
            flushVariableListParam["ParentDescription"] = description;
            // Runs even when the group update above failed, since that error is only logged.
            this.DataLinkVariableService.FlushVariableList(flushVariableListParam);
            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除ModbusRTU设备列表。
        /// </summary>
        /// <param name="param">删除ModbusRTU设备列表参数，为父项ID。</param>
        public void DeleteDeviceList(string param) {
            log.Debug("删除ModbusRTU设备列表...");
            log.Debug("调用数据库模块获取需要删除的ModbusRTU设备列表");
            JArray deviceJArray = null;
            // param is the parent id; every device the database lists under it is deleted one at a
            // time.
            this.ServerClient.CreateRequest("/ModbusRTU/GetDeviceList", param)
                .Success(deviceListObject => {
                    log.Debug("数据库模块成功获取需要删除的ModbusRTU设备列表");
                    deviceJArray = deviceListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取需要删除的Modbus PLC设备列表");
                })
                .Request();
            // A failed lookup is only logged and leaves deviceJArray null, so the method deletes
            // nothing and does not throw.
            if (deviceJArray != null && deviceJArray.Count > 0) {
                foreach (JToken device in deviceJArray) {
                    // A device that fails to delete throws, and the devices after it in the list
                    // are left in place.
                    this.DeleteDevice(device);
                }
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除ModbusRTU设备。
        /// </summary>
        /// <param name="param">删除ModbusRTU设备参数。</param>
        public void DeleteDevice(string param) {
            log.Debug("删除ModbusRTU设备...");
            log.Debug("调用数据库模块获取需要删除的ModbusRTU设备");
            JToken deviceJToken = null;
            // param is sent unchanged to look the device up, and the fetched record supplies the
            // Id that the JToken overload uses.
            this.ServerClient.CreateRequest("/ModbusRTU/GetDevice", param)
                .Success(deviceObject => {
                    log.Debug("数据库模块成功获取需要删除的ModbusRTU设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex => {
                    log.Debug("数据库模块未能成功获取需要删除的ModbusRTU设备");
                })
                .Request();
            // Unlike DeleteDeviceList, a device that cannot be fetched throws here.
            if (deviceJToken == null) {
                throw new NullReferenceException("无法获取需要删除的ModbusRTU设备");
            }
            this.DeleteDevice(deviceJToken);
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除ModbusRTU设备。
        /// </summary>
        /// <param name="param">删除ModbusRTU设备参数。</param>
        public void DeleteDevice(JToken param) {
            log.Debug("删除ModbusRTU设备...");
            // Only Id is read from param, so any token with an Id field works, such as an entry
            // returned by GetDeviceList.
            string deviceId = param.Value<string>("Id");
            log.Debug("调用全局变量管理模块删除ModbusRTU设备的全局变量分组");
            // The group goes first, then the properties, then the device row; the first two failures
            // are only logged and the remaining steps still run, while a failed device delete throws.
            this.ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功删除ModbusRTU设备的全局变量分组");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功删除ModbusRTU设备的全局变量分组");
                })
                .Request();
            log.Debug("调用数据库模块删除ModbusRTU属性");
            // Properties are removed by parent id, the same device id they were stored under in
            // AddDevice.
            this.ServerClient.CreateRequest("/ModBus/DeletePropertyByParentId", deviceId)
                .Success(_ => {
                    log.Debug("数据库模块成功删除ModbusRTU属性");
                })
                .Error(ex => {
                    log.Debug("数据库模块未能成功删除ModbusRTU属性");
                })
                .Request();
            log.Debug("调用数据库模块删除ModbusRTU设备");
            bool deviceDeleted = false;
            this.ServerClient.CreateRequest("/ModbusRTU/DeleteDevice", deviceId)
                .Success(_ => {
                    log.Debug("数据库模块成功删除ModbusRTU设备");
                    deviceDeleted = true;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功删除ModbusRTU设备");
                })
                .Request();
            // Only the row delete decides success; the method throws only if this last step fails.
            if (!deviceDeleted) {
                throw new InvalidOperationException("无法删除ModbusRTU设备");
            }
            log.Debug("删除完成");
        }
    }

}
