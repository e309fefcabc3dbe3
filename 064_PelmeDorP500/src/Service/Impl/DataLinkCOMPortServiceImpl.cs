/*
 * Adds, updates and deletes serial port records through requests sent over ServerClient. Each
 * added port also gets a memory group in storage area M3, category PLC, nested under its parent's
 * group. AddPortList finds or creates the parent's group once and passes its id to AddPort for
 * each port. AddPort creates the port record, then the port's group, then hands any device list to
 * DeviceService. UpdatePort rewrites selected fields on the stored record and pushes the device
 * type to a Modbus RTU or PLC route, chosen by brand. DeletePortList fetches a list of ports and
 * deletes each one, removing its devices first. Every request's result is caught in a local by its
 * callbacks and checked right after Request(), and a missing result is raised as
 * NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

/// <summary>
/// 串行端口服务实现
/// </summary>

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "DataLinkCOMPortService", Type = typeof(IDataLinkCOMPortService))]
    public class DataLinkCOMPortServiceImpl : IDataLinkCOMPortService
    {
        /// <summary>
        /// Carries every request in this class. Going by the log text, /TMMM routes reach the
        /// memory management module and /COM, /ModbusRTU and /PLC routes reach the database module.
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// Receives a port's device list once the port and its memory group exist, and is asked to
        /// delete a port's devices before the port itself is deleted.
        /// </summary>
        [AppResource("DataLinkP500PLCDeviceService")]
        public IDataLinkP500PLCDeviceService DeviceService;

        private static Logger log = LogManager.GetCurrentClassLogger();


        //
        // 方法
        //

        public void AddPortList(JToken addPortListParam, JArray portJArray)
        {
            log.Debug("添加串行端口列表...");
            // ParentId names the parent record. ParentMBlockId, when present and non-empty, is
            // used as the parent's memory group id as given, and no lookup is made.
            string parentId = addPortListParam.Value<string>("ParentId");
            string parentMBlockId = addPortListParam.Value<string>("ParentMBlockId");

            // 添加内存分组
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                // 查询父项内存分组
                log.Debug("调用内存管理模块获取串行端口父项的内存分组");
                // First lookup: the parent's group keyed by DataId, storage area M3 and category
                // PLC. If it is found, its Id becomes parentMBlockId in the else branch.
                JToken parentMBlockJToken = null;
                JToken getParentMBlockParam = new JObject();
                getParentMBlockParam["DataId"] = parentId;
                getParentMBlockParam["StorageArea"] = "M3";
                getParentMBlockParam["Category"] = "PLC";
                ServerClient
                    .CreateRequest("/TMMM/GetGroupByKey", getParentMBlockParam)
                    .Success((parentMBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取串行端口父项的内存分组");
                        // The result counts only if it is a JToken. Anything else leaves the local
                        // null and moves on to the fallback below.
                        parentMBlockJToken = parentMBlockObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取串行端口父项的内存分组");
                    })
                    .Request();

                // Fallback: the same lookup without Category. Its Id becomes the ParentId of a new
                // 8-byte PLC group created for the parent record.
                if (parentMBlockJToken == null)
                {
                    // 再次尝试查询父项内存分组
                    log.Debug("调用内存管理模块获取串行端口父项的内存分组1");
                    JToken parentMBlockJToken1 = null;
                    JToken getParentMBlockParam1 = new JObject();
                    getParentMBlockParam1["DataId"] = parentId;
                    getParentMBlockParam1["StorageArea"] = "M3";
                    ServerClient
                        .CreateRequest("/TMMM/GetGroupByKey", getParentMBlockParam1)
                        .Success((parentMBlockObject1) =>
                        {
                            log.Debug("内存管理模块成功获取串行端口父项的内存分组1");
                            parentMBlockJToken1 = parentMBlockObject1 as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "内存管理模块未能成功获取串行端口父项的内存分组1");
                        })
                        .Request();

                    // Neither lookup found a group, so there is nothing to attach the new group to
                    // and the call stops before any port is added.
                    if (parentMBlockJToken1 == null)
                    {
                        throw new NullReferenceException("无法获取串行端口父项的内存分组1");
                    }
                    
                    string gParentId = parentMBlockJToken1.Value<string>("Id");

                    // 添加内存分组
                    log.Debug("调用内存管理模块添加串行端口父项的内存分组2");
                    JToken appendParam2 = new JObject();
                    appendParam2["ParentId"] = gParentId;
                    appendParam2["DataId"] = parentId;
                    appendParam2["StorageArea"] = "M3";
                    appendParam2["Category"] = "PLC";
                    // The new group is created with Size and MinSize both 8.
                    appendParam2["Size"] = (ulong)8;
                    appendParam2["MinSize"] = (ulong)8;
                    appendParam2["Description"] = "PLC";
                    ServerClient
                        .CreateRequest("/TMMM/AppendGroup", appendParam2)
                        .Success((parentMBlockId2) =>
                        {
                            log.Debug("内存管理模块成功添加串行端口父项的内存分组2");
                            // The appended group's id must arrive as a string; any other result
                            // leaves parentMBlockId null and causes the throw just below.
                            parentMBlockId = parentMBlockId2 as string;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "内存管理模块未能成功添加串行端口父项的内存分组2");
                        })
                        .Request();

                    if (parentMBlockId == null || parentMBlockId.Length < 1)
                    {
                        throw new NullReferenceException("无法添加串行端口父项的内存分组2");
                    }
                }
                else
                {
                    parentMBlockId = parentMBlockJToken.Value<string>("Id");
                }
            }
            
            // 添加传入的所有的串行端口
            JToken addPortParam = new JObject();
            // The parent group is resolved before the loop, so each AddPort sees a non-empty
            // ParentMBlockId and skips its own lookup. Only one parent group is created per call.
            addPortParam["ParentId"] = parentId;
            addPortParam["ParentMBlockId"] = parentMBlockId;
            // Ports are added in array order. An exception from AddPort ends the loop, and ports
            // added before it remain.
            foreach (var portJToken in portJArray)
            {
                // Each port gets its own copy of the parameter object.
                AddPort(addPortParam.DeepClone(), portJToken);
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// Creates one port record, then its memory group, then its devices. Each step needs the id
        /// produced by the step before it.
        /// </summary>
        public void AddPort(JToken addPortParam, JToken portJToken)
        {
            log.Debug("添加串行端口...");
            string parentId = addPortParam.Value<string>("ParentId");
            string parentMBlockId = addPortParam.Value<string>("ParentMBlockId");
            string name = portJToken.Value<string>("Name");
            string portType = portJToken.Value<string>("PortType");
            string portTypeName = portJToken.Value<string>("PortTypeName");
            string path = portJToken.Value<string>("Path");
            string baudRate = portJToken.Value<string>("BaudRate");
            string dataBit = portJToken.Value<string>("DataBit");
            string checkBit = portJToken.Value<string>("CheckBit");
            string stopBit = portJToken.Value<string>("StopBit");
            string brand = portJToken.Value<string>("Brand");
            string deviceType = portJToken.Value<string>("DeviceType");
            string masterId = portJToken.Value<string>("MasterId");
            // With Value<T>, a missing Enable or OrderNumber reads as false or 0. Missing string
            // fields read as null.
            bool enable = portJToken.Value<bool>("Enable");
            int orderNumber = portJToken.Value<int>("OrderNumber");
            string description = portJToken.Value<string>("Description");
            // If DeviceList is absent or is not an array, this is null and no devices are added.
            JArray deviceJArray = portJToken["DeviceList"] as JArray;

            // 添加内存分组
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                // 查询父项内存分组
                log.Debug("调用内存管理模块获取串行端口父项的内存分组");
                // Same parent group resolution as AddPortList. It runs only when AddPort is called
                // without a ParentMBlockId.
                JToken parentMBlockJToken = null;
                JToken getParentMBlockParam = new JObject();
                getParentMBlockParam["DataId"] = parentId;
                getParentMBlockParam["StorageArea"] = "M3";
                getParentMBlockParam["Category"] = "PLC";
                ServerClient
                    .CreateRequest("/TMMM/GetGroupByKey", getParentMBlockParam)
                    .Success((parentMBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取串行端口父项的内存分组");
                        parentMBlockJToken = parentMBlockObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取串行端口父项的内存分组");
                    })
                    .Request();

                if (parentMBlockJToken == null)
                {
                    // 再次尝试查询父项内存分组
                    log.Debug("调用内存管理模块获取串行端口父项的内存分组1");
                    JToken parentMBlockJToken1 = null;
                    JToken getParentMBlockParam1 = new JObject();
                    getParentMBlockParam1["DataId"] = parentId;
                    getParentMBlockParam1["StorageArea"] = "M3";
                    ServerClient
                        .CreateRequest("/TMMM/GetGroupByKey", getParentMBlockParam1)
                        .Success((parentMBlockObject1) =>
                        {
                            log.Debug("内存管理模块成功获取串行端口父项的内存分组1");
                            parentMBlockJToken1 = parentMBlockObject1 as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "内存管理模块未能成功获取串行端口父项的内存分组1");
                        })
                        .Request();

                    if (parentMBlockJToken1 == null)
                    {
                        throw new NullReferenceException("无法获取串行端口父项的内存分组1");
                    }

                    string gParentId = parentMBlockJToken1.Value<string>("Id");

                    // 添加内存分组
                    log.Debug("调用内存管理模块添加串行端口父项的内存分组2");
                    JToken appendParam2 = new JObject();
                    appendParam2["ParentId"] = gParentId;
                    appendParam2["DataId"] = parentId;
                    appendParam2["StorageArea"] = "M3";
                    appendParam2["Category"] = "PLC";
                    appendParam2["Size"] = (ulong)8;
                    appendParam2["MinSize"] = (ulong)8;
                    appendParam2["Description"] = "PLC";
                    ServerClient
                        .CreateRequest("/TMMM/AppendGroup", appendParam2)
                        .Success((parentMBlockId2) =>
                        {
                            log.Debug("内存管理模块成功添加串行端口父项的内存分组2");
                            parentMBlockId = parentMBlockId2 as string;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "内存管理模块未能成功添加串行端口父项的内存分组2");
                        })
                        .Request();

                    if (parentMBlockId == null || parentMBlockId.Length < 1)
                    {
                        throw new NullReferenceException("无法添加串行端口父项的内存分组2");
                    }
                }
                else
                {
                    parentMBlockId = parentMBlockJToken.Value<string>("Id");
                }
            }
            
            // Fallback name built from OrderNumber and PortTypeName. For example, OrderNumber 2
            // and PortTypeName "RS485" give "COM2(RS485)", and a null PortTypeName gives "COM2()".
            if (name == null || name.Length < 1)
            {
                StringBuilder name1builder = new StringBuilder();
                name1builder.Append("COM");
                name1builder.Append(orderNumber.ToString());
                name1builder.Append("(");
                name1builder.Append(portTypeName);
                name1builder.Append(")");
                name = name1builder.ToString();
            }

            // 添加串行端口
            log.Debug("调用数据库模块添加串行端口");
            // The port record must be created first, because its returned id becomes the DataId of
            // the port's memory group.
            string portId = null;
            JToken addPortParam1 = new JObject();
            addPortParam1["ParentId"] = parentId;
            addPortParam1["Name"] = name;
            addPortParam1["PortType"] = portType;
            addPortParam1["PortTypeName"] = portTypeName;
            addPortParam1["Path"] = path;
            addPortParam1["BaudRate"] = baudRate;
            addPortParam1["DataBit"] = dataBit;
            addPortParam1["CheckBit"] = checkBit;
            addPortParam1["StopBit"] = stopBit;
            addPortParam1["Brand"] = brand;
            addPortParam1["DeviceType"] = deviceType;
            addPortParam1["MasterId"] = masterId;
            addPortParam1["Enable"] = enable;
            addPortParam1["OrderNumber"] = orderNumber;
            addPortParam1["Description"] = description;
            ServerClient
                .CreateRequest("/COM/AddPort", addPortParam1)
                .Success((portIdObject) =>
                {
                    log.Debug("数据库模块成功添加串行端口");
                    // Only a non-empty string id counts as success; any other result triggers the
                    // throw below.
                    portId = portIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加串行端口");
                })
                .Request();

            if (portId == null || portId.Length < 1)
            {
                throw new NullReferenceException("无法添加串行端口");
            }

            // 添加内存分组
            string mBlockId = null;
            log.Debug("调用内存管理模块添加串行端口的内存分组");
            JToken appendParam1 = new JObject();
            // The port's group nests under the parent group resolved above and carries the port's
            // own Description.
            appendParam1["ParentId"] = parentMBlockId;
            appendParam1["DataId"] = portId;
            appendParam1["StorageArea"] = "M3";
            appendParam1["Category"] = "PLC";
            appendParam1["Size"] = (ulong)8;
            appendParam1["MinSize"] = (ulong)8;
            appendParam1["Description"] = description;
            ServerClient
                .CreateRequest("/TMMM/AppendGroup", appendParam1)
                .Success((mBlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加串行端口的内存分组");
                    mBlockId = mBlockIdObject as string;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加串行端口的内存分组");
                })
                .Request();

            // If this throws, the port record created above stays in place without a memory group.
            if (mBlockId == null || mBlockId.Length < 1)
            {
                throw new NullReferenceException("无法添加串行端口的内存分组");
            }

            // 添加传入的所有的设备（前提是传入了设备列表）
            if (deviceJArray != null)
            {
                if (deviceJArray.Count > 0)
                {
                    // Devices are added only when the list is non-empty and both Brand and
                    // DeviceType are non-empty. Otherwise the list is skipped without an error.
                    if (brand != null && brand.Length > 0 && deviceType != null && deviceType.Length > 0)
                    {
                        // A local timestamp running from year to milliseconds, passed once as
                        // CreateTime for the whole device list.
                        string cTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                        JToken addDeviceListParam = new JObject();
                        addDeviceListParam["ParentId"] = portId;
                        // Devices nest under the new port's record id and under its memory group
                        // id.
                        addDeviceListParam["ParentMBlockId"] = mBlockId;
                        addDeviceListParam["Brand"] = brand;
                        addDeviceListParam["DeviceType"] = deviceType;
                        addDeviceListParam["CreateTime"] = cTime;
                        DeviceService.AddDeviceList(addDeviceListParam, deviceJArray);
                    }
                }
            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// Replaces eight fields on the stored record and keeps all other fields. A key missing
        /// from param is written as JSON null rather than keeping its old value.
        /// </summary>
        public void UpdatePort(JToken param)
        {
            log.Debug("修改串行端口...");
            string id = param.Value<string>("Id");
            string baudRate = param.Value<string>("BaudRate");
            string checkBit = param.Value<string>("CheckBit");
            string dataBit = param.Value<string>("DataBit");
            string stopBit = param.Value<string>("StopBit");
            string brand = param.Value<string>("Brand");
            string deviceType = param.Value<string>("DeviceType");
            string masterId = param.Value<string>("MasterId");
            string description = param.Value<string>("Description");

            // 查询
            log.Debug("调用数据库模块获取需要修改的串行端口");
            JToken oldPortJToken = null;
            // The record is looked up by the raw Id string. Without it there is no base object to
            // update, so the method throws.
            ServerClient
                .CreateRequest("/COM/GetPort", id)
                .Success((oldPortObject) =>
                {
                    log.Debug("数据库模块成功获取需要修改的串行端口");
                    oldPortJToken = oldPortObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的串行端口");
                })
                .Request();
            if (oldPortJToken == null)
            {
                throw new NullReferenceException("无法获取需要修改的串行端口");
            }

            // 修改
            log.Debug("调用数据库模块修改串行端口");
            // The fetched object is cloned, and only the fields read from param are overwritten on
            // the clone before it is sent back.
            JToken updatePortParam = oldPortJToken.DeepClone();
            updatePortParam["BaudRate"] = baudRate;
            updatePortParam["CheckBit"] = checkBit;
            updatePortParam["DataBit"] = dataBit;
            updatePortParam["StopBit"] = stopBit;
            updatePortParam["Brand"] = brand;
            updatePortParam["DeviceType"] = deviceType;
            updatePortParam["MasterId"] = masterId;
            updatePortParam["Description"] = description;
            bool portUpdated = false;
            ServerClient
                .CreateRequest("/COM/UpdatePort", updatePortParam)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改串行端口");
                    portUpdated = true;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改串行端口");
                })
                .Request();
            if (!portUpdated)
            {
                throw new NullReferenceException("无法修改串行端口");
            }

            // 修改设备类型
            if (!string.IsNullOrEmpty(brand))
            {
                // The match is exact and case-sensitive: "Modbus" goes to the ModbusRTU route, and
                // any other non-empty brand goes to the PLC route. A failure here is only logged,
                // so the method still returns normally after the port itself has been updated.
                if (brand == "Modbus")
                {
                    log.Debug("调用数据库模块修改ModbusRTU设备类型列表");
                    JToken updateDTypeParam = new JObject();
                    // ParentId is the port id, so the new device type applies to the devices under
                    // this port.
                    updateDTypeParam["ParentId"] = id;
                    updateDTypeParam["DeviceType"] = deviceType;
                    ServerClient
                        .CreateRequest("/ModbusRTU/UpdateDeviceType", updateDTypeParam)
                        .Success((_) =>
                        {
                            log.Debug("数据库模块成功修改ModbusRTU设备类型列表");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功修改ModbusRTU设备类型列表");
                        })
                        .Request();
                }
                else
                {
                    log.Debug("调用数据库模块修改PLC设备类型列表");
                    JToken updateDTypeParam = new JObject();
                    updateDTypeParam["ParentId"] = id;
                    updateDTypeParam["DeviceType"] = deviceType;
                    ServerClient
                        .CreateRequest("/PLC/UpdateDeviceType", updateDTypeParam)
                        .Success((_) =>
                        {
                            log.Debug("数据库模块成功修改PLC设备类型列表");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功修改PLC设备类型列表");
                        })
                        .Request();
                }
            }
            log.Debug("修改完成");
        }

        public void DeletePortList(string param)
        {
            // The param string is passed unchanged to /COM/GetPortList. A failed lookup is only
            // logged, and a null or empty result deletes nothing.
            log.Debug("删除串行端口列表...");

            // 查询
            log.Debug("调用数据库模块获取需要删除的串行端口列表");
            JArray portJArray = null;
            ServerClient
                .CreateRequest("/COM/GetPortList", param)
                .Success((portListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的串行端口列表");
                    portJArray = portListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的串行端口列表");
                })
                .Request();

            // 删除
            if (portJArray != null)
            {
                if (portJArray.Count > 0)
                {
                    foreach (var portJToken in portJArray)
                    {
                        // Ports are deleted one at a time; an exception from DeletePort stops the
                        // loop and leaves the remaining ports.
                        DeletePort(portJToken);
                    }
                }
            }
            log.Debug("删除完成");
        }

        public void DeletePort(JToken param)
        {
            log.Debug("删除串行端口...");
            // Devices are deleted through DeviceService before the port record. If that call
            // throws, the port record is never deleted.
            string id = param.Value<string>("Id");

            // 删除子项列表
            DeviceService.DeleteDeviceList(id);

            // 删除
            log.Debug("调用数据库模块删除串行端口");
            bool portDeleted = false;
            ServerClient
                .CreateRequest("/COM/DeletePort", id)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除串行端口");
                    portDeleted = true;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除串行端口");
                })
                .Request();
            // The delete counts only if the Success callback ran.
            if (!portDeleted)
            {
                throw new NullReferenceException("无法删除串行端口");
            }
            log.Debug("删除完成");
        }
    }
}
