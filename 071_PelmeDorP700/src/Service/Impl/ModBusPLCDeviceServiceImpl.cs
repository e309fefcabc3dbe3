/*
 * Creates, updates, refreshes and deletes ModBus PLC devices that sit under a serial port, by
 * chaining requests through the event server client and calls to the injected data-link and
 * presentation services. Adding a device derives the port's name and description, picks a
 * position, creates the device record, stores its byte-order and write-code properties, and then
 * allocates the position and an M3 memory pointer and group. It finishes by adding storage areas
 * and a global variable group, plus variables if any are given. Each step reads ids that an
 * earlier step's Success callback wrote into locals, so the order of requests within a method
 * matters. Updates and refreshes rebuild the names derived from the port name and position name
 * and push them to the device's global group and variables, while deletion looks up and releases
 * what adding allocated.
 */
using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using NLog;
using PelmeDor.Common.Service;
using PelmeDor.P700.PLC.ModBus.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Registered under both a service name and the interface type, so callers can resolve it
    /// either way.
    /// </summary>
    [AppService(Names = new string[] { "ModBusPLCDeviceService" }, Types = new Type[] { typeof(IModBusPLCDeviceService) })]
    public class ModBusPLCDeviceServiceImpl : IModBusPLCDeviceService
    {
        // One logger is shared by all instances of the class.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Every remote request in this class goes through this client; the field stays null until
        // resource injection fills it, so no method works before that.
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient = null;

        // Receives the per-device property row built in AddDevice.
        [AppResource("DataLinkModBusPropertyService")]
        public IDataLinkModBusPropertyService DataLinkPropertyService = null;

        // Used only by AddDevice, to push the converted GroupList areas as variables.
        [AppResource("PresentationModBusPLCVariableService")]
        public IPresentationVariableService PresentationVariableService = null;

        // Gets the storage areas tied to the device and its M3 memory group.
        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService = null;

        // Asked to rebuild variable names whenever a device's global group name or description is
        // recomputed.
        [AppResource("DataLinkModBusVariableService")]
        public IDataLinkModBusVariableService DataLinkVariableService = null;

        // Turns the caller's GroupList into the area list that the presentation service expects.
        [AppResource("ModBusDeviceHelper")]
        public IModBusDeviceHelper DeviceHelper = null;

        // Adds every PLC in plcJArray under one serial port and returns nothing; device ids are
        // not collected.
        public void AddDeviceList(JToken param, JArray plcJArray)
        {
            log.Debug("添加MODBUSPLC设备列表...");
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            // When the caller gives no ParentName, the name and description are derived once and
            // written back into param, so each AddDevice call below finds them set and skips the
            // lookup chain. For example, three devices cost one lookup instead of three.
            if (parentName == null || parentName.Length < 1)
            {
                JToken nameAndDescriptionJToken = GenerateCOMPortNameAndDesc(parentId);
                parentName = nameAndDescriptionJToken.Value<string>("ParentName");
                parentDescription = nameAndDescriptionJToken.Value<string>("ParentDescription");
                param["ParentName"] = parentName;
                param["ParentDescription"] = parentDescription;
            }
            // An empty array still triggers the name derivation above when ParentName is missing.
            foreach (JToken plcJToken in plcJArray)
            {
                AddDevice(param, plcJToken);
            }
            log.Debug("添加完成");
        }

        // Returns the id produced by /ModBusDevice/AddDevice. Later steps key the position, memory
        // pointer, properties and global group on that id, so the steps must stay in this order.
        public string AddDevice(JToken param, JToken plcJToken)
        {
            log.Debug("添加MODBUSPLC设备...");
            string deviceId = null;
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string deviceName = plcJToken.Value<string>("Name");
            string addrType = plcJToken.Value<string>("AddrType");
            bool changed = plcJToken.Value<bool>("Changed");
            string positionName = plcJToken.Value<string>("PositionName");
            string positionId = plcJToken.Value<string>("PositionId");
            int orderNumber = plcJToken.Value<int>("OrderNumber");
            string description = plcJToken.Value<string>("Description");
            // Null when GroupList is missing or is not an array; the check near the end then skips
            // variable creation.
            JArray areaJArray = plcJToken["GroupList"] as JArray;

            // Same fallback as in AddDeviceList, but here the derived values stay local and param
            // is not changed.
            if (parentName == null || parentName.Length < 1)
            {
                JToken nameAndDescriptionJToken = GenerateCOMPortNameAndDesc(parentId);
                parentName = nameAndDescriptionJToken.Value<string>("ParentName");
                parentDescription = nameAndDescriptionJToken.Value<string>("ParentDescription");
            }
            // A non-empty PositionId is used as is and no lookup is made. In that case
            // PositionName comes only from the caller and feeds the names built below.
            if (positionId == null || positionId.Length < 1)
            {
                log.Debug("获取MODBUSPLC设备的位置");
                // With neither PositionId nor PositionName, the server hands out a free PLC
                // position under the port, and both its name and id are taken from the reply.
                if (positionName == null || positionName.Length < 1)
                {
                    JToken freePositionParam = new JObject();
                    freePositionParam["ParentId"] = parentId;
                    freePositionParam["Category"] = "PLC";
                    ServerClient
                    .CreateRequest("/Position/GetFreeResource", freePositionParam)
                    .Success((positionObject) => {
                        log.Debug("成功获取MODBUSPLC设备的位置");
                        JToken positionJToken = positionObject as JToken;
                        positionName = positionJToken.Value<string>("Name");
                        positionId = positionJToken.Value<string>("Id");
                    })
                    .Error((ex) => {
                        throw new Exception("无法获取MODBUSPLC设备的位置", ex);
                    }).Request();
                }
                else
                {
                    // With only a PositionName, the position is looked up by key. If it already
                    // carries a DataId, the device there is removed through DeleteDevice first,
                    // which also frees that position so it can be allocated again below.
                    string positionDataId = null;
                    JToken positionParam = new JObject();
                    positionParam["ParentId"] = parentId;
                    positionParam["Category"] = "PLC";
                    positionParam["Name"] = positionName;
                    ServerClient
                    .CreateRequest("/Position/GetResourceByKey", positionParam)
                    .Success((positionObject) => {
                        log.Debug("成功获取MODBUSPLC设备的位置");
                        JToken positionJToken = positionObject as JToken;
                        positionId = positionJToken.Value<string>("Id");
                        positionDataId = positionJToken.Value<string>("DataId");
                    })
                    .Error((ex) => {
                        throw new Exception("无法获取MODBUSPLC设备的位置", ex);
                    }).Request();
                    if (positionDataId != null && positionDataId.Length > 0)
                    {
                        log.Debug("删除旧的MODBUSPLC设备");
                        DeleteDevice(positionDataId);
                    }
                }
            }
            // For example, positionName "3" gives "Device_3"; an empty positionName gives just
            // "Device_".
            if (deviceName == null || deviceName.Length < 1)
            {
                deviceName = "Device_" + positionName;
            }
            // Both values embed the position name. For example, parentName "A05_T1_C2",
            // parentDescription "LOC(5) COM(2)" and position "3" give "A05_T1_C2_S3" and "LOC(5)
            // COM(2) Device(3)". UpdateDevice and FlushDevice rebuild them with the same pattern.
            string globalVariableGroupName = parentName + "_S" + positionName;
            string defaultDescription = parentDescription + " Device(" + positionName + ")";
            if (description == null || description.Length < 1)
            {
                description = defaultDescription;
            }
            log.Debug("调用数据库模块添加MODBUSPLC设备");
            JToken deviceJToken = new JObject();
            deviceJToken["ParentId"] = parentId;
            deviceJToken["Name"] = deviceName;
            deviceJToken["AddrType"] = addrType;
            deviceJToken["Changed"] = changed;
            // New devices are always stored with Status 1; UpdateDevice sends the stored value
            // back unchanged.
            deviceJToken["Status"] = 1;
            deviceJToken["OrderNumber"] = orderNumber;
            deviceJToken["Description"] = description;
            ServerClient
            .CreateRequest("/ModBusDevice/AddDevice", deviceJToken)
            .Success((deviceIdObject) => {
                log.Debug("数据库模块成功添加MODBUSPLC设备");
                // A reply that is not a string leaves deviceId null, and that null is then used as
                // the key in every later step.
                deviceId = deviceIdObject as string;
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功添加MODBUSPLC设备", ex);
            }).Request();

            log.Debug("添加ModbusRTU设备属性");

            // Each property falls back to a fixed default when it is missing or empty. The
            // caller's value is otherwise passed through unvalidated.
            string byte16Order = plcJToken.Value<string>("Byte16Order");
            if (string.IsNullOrEmpty(byte16Order))
            {
                byte16Order = "1";
            }
            string byte32Order = plcJToken.Value<string>("Byte32Order");
            if (string.IsNullOrEmpty(byte32Order))
            {
                byte32Order = "1";
            }
            string byte64Order = plcJToken.Value<string>("Byte64Order");
            if (string.IsNullOrEmpty(byte64Order))
            {
                byte64Order = "1";
            }
            string stringOrder = plcJToken.Value<string>("StringOrder");
            if (string.IsNullOrEmpty(stringOrder))
            {
                stringOrder = "1";
            }
            string stringEncode = plcJToken.Value<string>("StringEncode");
            if (string.IsNullOrEmpty(stringEncode))
            {
                stringEncode = "0";
            }
            string writeSingleCoilCode = plcJToken.Value<string>("WriteSingleCoilCode");
            if (string.IsNullOrEmpty(writeSingleCoilCode))
            {
                // Defaults 5 and 6 match the standard ModBus function codes for writing a single
                // coil and a single holding register.
                writeSingleCoilCode = "5";
            }
            string writeSingleHoldCode = plcJToken.Value<string>("WriteSingleHoldCode");
            if (string.IsNullOrEmpty(writeSingleHoldCode))
            {
                writeSingleHoldCode = "6";
            }
            // The property row is keyed by the device id through ParentId; DeleteDevice removes it
            // with /ModBus/DeletePropertyByParentId using the same id.
            JToken propertyJToken = new JObject();
            propertyJToken["ParentId"] = deviceId;
            propertyJToken["Byte16Order"] = byte16Order;
            propertyJToken["Byte32Order"] = byte32Order;
            propertyJToken["Byte64Order"] = byte64Order;
            propertyJToken["StringOrder"] = stringOrder;
            propertyJToken["StringEncode"] = stringEncode;
            propertyJToken["WriteSingleCoilCode"] = writeSingleCoilCode;
            propertyJToken["WriteSingleHoldCode"] = writeSingleHoldCode;
            DataLinkPropertyService.AddProperty(propertyJToken);

            log.Debug("分配MODBUSPLC设备的位置");
            // The position can only be bound after the device exists, because its DataId is the
            // new device id.
            JToken allocResourceParam = new JObject();
            allocResourceParam["ResourceId"] = positionId;
            allocResourceParam["DataId"] = deviceId;
            ServerClient
            .CreateRequest("/Position/AllocResource", allocResourceParam)
            .Success((_) => {
                log.Debug("成功分配MODBUSPLC设备的位置");
            })
            .Error((ex) => {
                throw new Exception("无法分配MODBUSPLC设备的位置", ex);
            }).Request();

            log.Debug("获取MODBUSPLC设备内存分组指针");
            // A free pointer in storage area M3 of type PLC is taken under the port. Its id then
            // serves as the DataId for finding the matching memory group, and the pointer is bound
            // to the device afterwards. DeleteDevice reverses this with GetPointerByDataId,
            // ClearGroup and FreePointer.
            string mPointerId = null;
            JToken getFreePointerParam = new JObject();
            getFreePointerParam["ParentId"] = parentId;
            getFreePointerParam["StorageArea"] = "M3";
            getFreePointerParam["PointerType"] = "PLC";
            ServerClient
            .CreateRequest("/TMMM/GetFreePointer", getFreePointerParam)
            .Success((mPointerObject) => {
                log.Debug("成功获取MODBUSPLC设备内存分组指针");
                JToken mPointerJToken = mPointerObject as JToken;
                mPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备内存分组指针", ex);
            }).Request();

            log.Debug("获取MODBUSPLC设备内存分组");
            string mBlockId = null;
            JToken getGroupByKeyParam = new JObject();
            getGroupByKeyParam["DataId"] = mPointerId;
            getGroupByKeyParam["StorageArea"] = "M3";
            getGroupByKeyParam["Category"] = "PLC";
            ServerClient
            .CreateRequest("/TMMM/GetGroupByKey", getGroupByKeyParam)
            .Success((mBlockObject) => {
                log.Debug("成功获取MODBUSPLC设备内存分组");
                JToken mBlockJToken = mBlockObject as JToken;
                mBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备内存分组", ex);
            }).Request();

            log.Debug("分配MODBUSPLC设备内存分组指针");
            JToken allocPointerParam = new JObject();
            allocPointerParam["PointerId"] = mPointerId;
            allocPointerParam["DataId"] = deviceId;
            ServerClient
            .CreateRequest("/TMMM/AllocPointer", allocPointerParam)
            .Success((_) => {
                log.Debug("成功分配MODBUSPLC设备内存分组指针");
            })
            .Error((ex) => {
                throw new Exception("无法分配MODBUSPLC设备内存分组指针", ex);
            }).Request();

            log.Debug("添加MODBUS存储区域列表");
            // The areas are tied to both the device and the M3 group found above, so mBlockId must
            // already be set here.
            JToken addAreaParam = new JObject();
            addAreaParam["ParentId"] = deviceId;
            addAreaParam["MBlockId"] = mBlockId;
            DataLinkAreaService.AddAreaList(addAreaParam);

            log.Debug("添加MODBUSPLC设备的全局变量分组");
            // The group's DataId is the device id. GetGroupByDataId and DeleteGroupByDataId later
            // find this group through that id alone.
            JToken addGlobalVGParam = new JObject();
            addGlobalVGParam["DataId"] = deviceId;
            addGlobalVGParam["Name"] = globalVariableGroupName;
            addGlobalVGParam["Category"] = "ModBusPLC";
            addGlobalVGParam["Description"] = defaultDescription;
            ServerClient
            .CreateRequest("/CALVOMEX/AddGroup", addGlobalVGParam)
            .Success((_) => {
                log.Debug("成功添加MODBUSPLC设备的全局变量分组");
            })
            .Error((ex) => {
                throw new Exception("无法添加MODBUSPLC设备的全局变量分组", ex);
            }).Request();

            // Variables are created only when GroupList is non-empty and the helper also returns a
            // non-empty list; otherwise the device is left with an empty global group.
            if (areaJArray != null && areaJArray.Count > 0)
            {
                JArray groupJArray = DeviceHelper.ToAreaList(areaJArray);
                if (groupJArray != null && groupJArray.Count > 0)
                {
                    JToken groupListParam = new JObject();
                    groupListParam["ParentId"] = deviceId;
                    groupListParam["ParentName"] = globalVariableGroupName;
                    groupListParam["ParentDescription"] = defaultDescription;
                    // The global group is addressed by the device id, since /CALVOMEX/AddGroup stored
                    // the device id as the DataId of that group.
                    groupListParam["GGroupId"] = deviceId;
                    groupListParam["GGroupName"] = globalVariableGroupName;
                    groupListParam["AreaList"] = groupJArray;
                    PresentationVariableService.UpdateVariableList(groupListParam);
                }
            }
            log.Debug("添加完成");
            // Callers such as AddDeviceList ignore this value; it is null if the add reply was not
            // a string.
            return deviceId;
        }

        // Applies new name, address type, Changed flag and description to an existing device.
        // Position, global group and variables are reworked only when the position id changes.
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改MODBUSPLC设备...");
            string deviceId = param.Value<string>("Id");
            string deviceName = param.Value<string>("Name");
            string addrType = param.Value<string>("AddrType");
            bool changed = param.Value<bool>("Changed");
            string positionName = param.Value<string>("PositionName");
            string positionId = param.Value<string>("PositionId");
            string description = param.Value<string>("Description");

            log.Debug("调用数据库模块获取需要修改的MODBUSPLC设备");
            JToken deviceJToken = null;
            ServerClient
            .CreateRequest("/ModBusDevice/GetDevice", deviceId)
            .Success((deviceObject) => {
                log.Debug("数据库模块成功获取需要修改的MODBUSPLC设备");
                deviceJToken = deviceObject as JToken;
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功获取需要修改的MODBUSPLC设备", ex);
            }).Request();

            // The parent comes from the stored device, not from param, and the port name and
            // description are always derived again from it.
            string parentId = deviceJToken.Value<string>("ParentId");
            JToken nameAndDescriptionJToken = GenerateCOMPortNameAndDesc(parentId);
            string parentName = nameAndDescriptionJToken.Value<string>("ParentName");
            string parentDescription = nameAndDescriptionJToken.Value<string>("ParentDescription");
            // Uses PositionName from param, so a missing name yields a description ending in
            // "Device()".
            string defaultDescription = parentDescription + " Device(" + positionName + ")";
            if (description == null || description.Length < 1)
            {
                description = defaultDescription;
            }

            log.Debug("调用数据库模块修改MODBUSPLC设备");
            // Only these four fields change on the fetched record; ParentId, Status and
            // OrderNumber go back as stored.
            deviceJToken["Name"] = deviceName;
            deviceJToken["AddrType"] = addrType;
            deviceJToken["Changed"] = changed;
            deviceJToken["Description"] = description;
            ServerClient
            .CreateRequest("/ModBusDevice/UpdateDevice", deviceJToken)
            .Success((_) => {
                log.Debug("数据库模块成功修改MODBUSPLC设备");
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功修改MODBUSPLC设备", ex);
            }).Request();

            // The current position is found through the device id, because param's PositionId
            // already holds the target position.
            log.Debug("获取MODBUSPLC设备的旧的位置");
            string oldPositionId = null;
            JToken getOldPosParam = new JObject();
            getOldPosParam["ParentId"] = parentId;
            getOldPosParam["Category"] = "PLC";
            getOldPosParam["DataId"] = deviceId;
            ServerClient
            .CreateRequest("/Position/GetResourceByDataId", getOldPosParam)
            .Success((oldPositionObject) => {
                log.Debug("成功获取MODBUSPLC设备的旧的位置");
                JToken oldPositionJToken = oldPositionObject as JToken;
                oldPositionId = oldPositionJToken.Value<string>("Id");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备的旧的位置", ex);
            }).Request();

            // String equality compares by value, so a missing PositionId counts as a change
            // whenever the device holds a position. When the ids match, the global group name and
            // variables are not refreshed, even if the port name has changed.
            if (oldPositionId != positionId)
            {
                log.Debug("释放旧的MODBUSPLC设备位置");
                // The old position is freed before the new one is allocated.
                ServerClient
                .CreateRequest("/Position/FreeResource", oldPositionId)
                .Success((_) => {
                    log.Debug("成功释放旧的MODBUSPLC设备位置");
                })
                .Error((ex) => {
                    throw new Exception("无法释放旧的MODBUSPLC设备位置", ex);
                }).Request();

                log.Debug("分配新的MODBUSPLC设备位置");
                JToken allocResourceParam = new JObject();
                allocResourceParam["ResourceId"] = positionId;
                allocResourceParam["DataId"] = deviceId;
                ServerClient
                .CreateRequest("/Position/AllocResource", allocResourceParam)
                .Success((_) => {
                    log.Debug("成功分配新的MODBUSPLC设备位置");
                })
                .Error((ex) => {
                    throw new Exception("无法分配新的MODBUSPLC设备位置", ex);
                }).Request();

                // Rebuilt from the freshly derived port name, so this also picks up any change in
                // the port's name.
                string newGGroupName = parentName + "_S" + positionName;
                log.Debug("获取MODBUSPLC设备的全局变量分组");
                JToken gGroupJToken = null;
                ServerClient
                .CreateRequest("/CALVOMEX/GetGroupByDataId", deviceId)
                .Success((gGroupObject) => {
                    log.Debug("成功获取MODBUSPLC设备的全局变量分组");
                    gGroupJToken = gGroupObject as JToken;
                })
                .Error((ex) => {
                    throw new Exception("无法获取MODBUSPLC设备的全局变量分组", ex);
                }).Request();

                log.Debug("修改MODBUSPLC设备的全局变量分组");
                // The fetched group is edited in place and sent back, keeping its other fields,
                // such as DataId, unchanged.
                gGroupJToken["Name"] = newGGroupName;
                gGroupJToken["Description"] = defaultDescription;
                ServerClient
                .CreateRequest("/CALVOMEX/UpdateGroup", gGroupJToken)
                .Success((_) => {
                    log.Debug("成功修改MODBUSPLC设备的全局变量分组");
                })
                .Error((ex) => {
                    throw new Exception("无法修改MODBUSPLC设备的全局变量分组", ex);
                }).Request();

                log.Debug("刷新MODBUS变量列表");
                // Variable names depend on the group name and description, so they are rebuilt
                // after the group is renamed.
                JToken flushGroupVariableParam = new JObject();
                flushGroupVariableParam["ParentId"] = deviceId;
                flushGroupVariableParam["ParentName"] = newGGroupName;
                flushGroupVariableParam["ParentDescription"] = defaultDescription;
                DataLinkVariableService.FlushVariableList(flushGroupVariableParam);
            }
            log.Debug("修改完成");
        }

        // param is passed straight to /ModBusDevice/GetDeviceList as the parent id. Unlike
        // DeleteDevice, the loop removes only each device's global variable group.
        public void DeleteDeviceList(string param)
        {
            log.Debug("删除MODBUSPLC设备列表...");
            log.Debug("调用数据库模块获取MODBUSPLC设备列表");
            JArray deviceJArray = null;
            ServerClient
            .CreateRequest("/ModBusDevice/GetDeviceList", param)
            .Success((deviceListObject) => {
                log.Debug("数据库模块成功获取MODBUSPLC设备列表");
                deviceJArray = deviceListObject as JArray;
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功获取MODBUSPLC设备列表", ex);
            }).Request();
            // A null or empty list only leads to the closing log.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    string deviceId = deviceJToken.Value<string>("Id");
                    log.Debug("删除MODBUSPLC设备的全局变量分组");
                    ServerClient
                    .CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                    .Success((_) => {
                        log.Debug("成功删除MODBUSPLC设备的全局变量分组");
                    })
                    .Error((ex) => {
                        throw new Exception("无法删除MODBUSPLC设备的全局变量分组", ex);
                    }).Request();
                }
            }
            log.Debug("删除完成");
        }

        // param is the device id. The stored record is read first because its ParentId is needed
        // for the position and pointer lookups. The record itself is deleted last, so every lookup
        // keyed by the device id runs while the device still exists. AddDevice also calls this to
        // clear a position that is already taken.
        public void DeleteDevice(string param)
        {
            log.Debug("删除MODBUSPLC设备...");
            log.Debug("调用数据库模块获取需要删除的MODBUSPLC设备");
            JToken deviceJToken = null;
            ServerClient
            .CreateRequest("/ModBusDevice/GetDevice", param)
            .Success((deviceObject) => {
                log.Debug("数据库模块成功获取需要删除的MODBUSPLC设备");
                deviceJToken = deviceObject as JToken;
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功获取需要删除的MODBUSPLC设备", ex);
            }).Request();

            // Position and pointer lookups both need this parent together with the device id as
            // DataId.
            string parentId = deviceJToken.Value<string>("ParentId");
            log.Debug("获取MODBUSPLC设备的位置");
            string positionId = null;
            JToken getPositionParam = new JObject();
            getPositionParam["ParentId"] = parentId;
            getPositionParam["Category"] = "PLC";
            getPositionParam["DataId"] = param;
            ServerClient
            .CreateRequest("/Position/GetResourceByDataId", getPositionParam)
            .Success((positionObject) => {
                log.Debug("成功获取MODBUSPLC设备的位置");
                JToken positionJToken = positionObject as JToken;
                positionId = positionJToken.Value<string>("Id");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备的位置", ex);
            }).Request();

            // Releases the position so AddDevice or another device can allocate it again.
            log.Debug("释放MODBUSPLC设备的位置");
            ServerClient
            .CreateRequest("/Position/FreeResource", positionId)
            .Success((_) => {
                log.Debug("成功释放MODBUSPLC设备的位置");
            })
            .Error((ex) => {
                throw new Exception("无法释放MODBUSPLC设备的位置", ex);
            }).Request();

            // Mirrors AddDevice, which bound this pointer to the device id through
            // /TMMM/AllocPointer.
            log.Debug("获取MODBUSPLC设备的内存分组指针");
            string mPointerId = null;
            JToken getPointerParam = new JObject();
            getPointerParam["ParentId"] = parentId;
            getPointerParam["StorageArea"] = "M3";
            getPointerParam["PointerType"] = "PLC";
            getPointerParam["DataId"] = param;
            ServerClient
            .CreateRequest("/TMMM/GetPointerByDataId", getPointerParam)
            .Success((mPointerObject) => {
                log.Debug("成功获取MODBUSPLC设备的内存分组指针");
                JToken mPointerJToken = mPointerObject as JToken;
                mPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备的内存分组指针", ex);
            }).Request();

            // The memory group is found through the pointer id, so this lookup must follow the
            // pointer lookup.
            log.Debug("获取MODBUSPLC设备的内存分组");
            string mBlockId = null;
            JToken getGroupByKeyParam = new JObject();
            getGroupByKeyParam["DataId"] = mPointerId;
            getGroupByKeyParam["StorageArea"] = "M3";
            getGroupByKeyParam["Category"] = "PLC";
            ServerClient
            .CreateRequest("/TMMM/GetGroupByKey", getGroupByKeyParam)
            .Success((mBlockObject) => {
                log.Debug("成功获取MODBUSPLC设备的内存分组");
                JToken mBlockJToken = mBlockObject as JToken;
                mBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备的内存分组", ex);
            }).Request();

            // The group is cleared while its pointer is still held, and the pointer is freed right
            // after.
            log.Debug("清理MODBUSPLC设备的内存分组");
            ServerClient
            .CreateRequest("/TMMM/ClearGroup", mBlockId)
            .Success((_) => {
                log.Debug("成功清理MODBUSPLC设备的内存分组");
            })
            .Error((ex) => {
                throw new Exception("无法清理MODBUSPLC设备的内存分组", ex);
            }).Request();

            log.Debug("释放MODBUSPLC设备的内存分组指针");
            ServerClient
            .CreateRequest("/TMMM/FreePointer", mPointerId)
            .Success((_) => {
                log.Debug("成功释放MODBUSPLC设备的内存分组指针");
            })
            .Error((ex) => {
                throw new Exception("无法释放MODBUSPLC设备的内存分组指针", ex);
            }).Request();

            // Removes the group that AddDevice created with the device id as its DataId.
            log.Debug("删除MODBUSPLC设备的全局变量分组");
            ServerClient
            .CreateRequest("/CALVOMEX/DeleteGroupByDataId", param)
            .Success((_) => {
                log.Debug("成功删除MODBUSPLC设备的全局变量分组");
            })
            .Error((ex) => {
                throw new Exception("无法删除MODBUSPLC设备的全局变量分组", ex);
            }).Request();

            // Unlike every other step, a failure here is only logged and no exception is thrown,
            // so deletion continues without a property row.
            log.Debug("调用数据库模块删除ModbusRTU属性");
            ServerClient
            .CreateRequest("/ModBus/DeletePropertyByParentId", param)
            .Success((_) => {
                log.Debug("数据库模块成功删除ModbusRTU属性");
            })
            .Error((ex) => {
                log.Debug("数据库模块未能成功删除ModbusRTU属性");
            }).Request();

            log.Debug("调用数据库模块删除MODBUSPLC设备");
            ServerClient
            .CreateRequest("/ModBusDevice/DeleteDevice", param)
            .Success((_) => {
                log.Debug("数据库模块成功删除MODBUSPLC设备");
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功删除MODBUSPLC设备", ex);
            }).Request();
            log.Debug("删除完成");
        }

        // Reapplies derived names and descriptions to every device under ParentId. param goes
        // unchanged to each FlushDevice call, which uses its ParentName and ParentDescription
        // without deriving them, so the caller must supply both.
        public void FlushDeviceList(JToken param)
        {
            log.Debug("刷新MODBUSPLC设备列表...");
            string parentId = param.Value<string>("ParentId");
            log.Debug("调用数据库模块获取MODBUSPLC设备列表");
            JArray deviceJArray = null;
            ServerClient
            .CreateRequest("/ModBusDevice/GetDeviceList", parentId)
            .Success((deviceListObject) => {
                log.Debug("数据库模块成功获取MODBUSPLC设备列表");
                deviceJArray = deviceListObject as JArray;
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功获取MODBUSPLC设备列表", ex);
            }).Request();
            // An empty or missing list only logs a warning.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    // Each device token comes straight from the server list and is modified in
                    // place by FlushDevice.
                    FlushDevice(param, deviceJToken);
                }
            }
            else
            {
                log.Warn("没有需要刷新的MODBUSPLC设备");
            }
            log.Debug("刷新完成");
        }

        // Rebuilds one device's group name and description from the parent values in param and the
        // device's current position name. It overwrites the stored Description, renames the global
        // group and refreshes the variables.
        public void FlushDevice(JToken param, JToken plcJToken)
        {
            log.Debug("刷新MODBUSPLC设备...");
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            string deviceId = plcJToken.Value<string>("Id");

            log.Debug("获取MODBUSPLC设备的位置");
            // Only the position name is needed here; the position itself is not changed.
            string positionName = null;
            JToken getPositionParam = new JObject();
            getPositionParam["ParentId"] = parentId;
            getPositionParam["Category"] = "PLC";
            getPositionParam["DataId"] = deviceId;
            ServerClient
            .CreateRequest("/Position/GetResourceByDataId", getPositionParam)
            .Success((positionObject) => {
                log.Debug("成功获取MODBUSPLC设备的位置");
                JToken positionJToken = positionObject as JToken;
                positionName = positionJToken.Value<string>("Name");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备的位置", ex);
            }).Request();

            // A null ParentName concatenates as empty. For example, position "3" then gives the
            // group name "_S3".
            string ggroupName = parentName + "_S" + positionName;
            string defaultDescription = parentDescription + " Device(" + positionName + ")";
            // Any custom description is replaced with the derived default. The change is made on
            // the caller's token, which is then sent whole as the update.
            plcJToken["Description"] = defaultDescription;
            log.Debug("调用数据库模块修改MODBUSPLC设备");
            ServerClient
            .CreateRequest("/ModBusDevice/UpdateDevice", plcJToken)
            .Success((_) => {
                log.Debug("数据库模块成功修改MODBUSPLC设备");
            })
            .Error((ex) => {
                throw new Exception("数据库模块未能成功修改MODBUSPLC设备", ex);
            }).Request();

            log.Debug("获取MODBUSPLC设备的全局变量分组");
            // The group is found through the device id, which AddDevice stored as its DataId.
            JToken gGroupJToken = null;
            ServerClient
            .CreateRequest("/CALVOMEX/GetGroupByDataId", deviceId)
            .Success((gGroupObject) => {
                log.Debug("成功获取MODBUSPLC设备的全局变量分组");
                gGroupJToken = gGroupObject as JToken;
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUSPLC设备的全局变量分组", ex);
            }).Request();

            log.Debug("修改MODBUSPLC设备的全局变量分组");
            gGroupJToken["Name"] = ggroupName;
            gGroupJToken["Description"] = defaultDescription;
            ServerClient
            .CreateRequest("/CALVOMEX/UpdateGroup", gGroupJToken)
            .Success((_) => {
                log.Debug("成功修改MODBUSPLC设备的全局变量分组");
            })
            .Error((ex) => {
                throw new Exception("无法修改MODBUSPLC设备的全局变量分组", ex);
            }).Request();

            // Runs last so the variables take the group name and description just written.
            log.Debug("刷新MODBUS变量列表");
            JToken flushGroupVariableParam = new JObject();
            flushGroupVariableParam["ParentId"] = deviceId;
            flushGroupVariableParam["ParentName"] = ggroupName;
            flushGroupVariableParam["ParentDescription"] = defaultDescription;
            DataLinkVariableService.FlushVariableList(flushGroupVariableParam);
            log.Debug("刷新完成");
        }

        // Derives a serial port's name and description from the chain port, slave device and slave
        // position. Each request needs an id from the one before it, so the three must run in this
        // order.
        private JToken GenerateCOMPortNameAndDesc(string param)
        {
            log.Debug("生成串行端口的名称和备注...");
            JToken nameAndDescription = null;
            log.Debug("获取MODBUS串行端口");
            // Zero and null remain if the port reply carries no order number or parent.
            int comOrderNumber = 0;
            string slaveDeviceId = null;
            ServerClient
            .CreateRequest("/ModBusCOMPort/GetPort", param)
            .Success((comObject) => {
                log.Debug("成功获取MODBUS串行端口");
                JToken comJToken = comObject as JToken;
                comOrderNumber = comJToken.Value<int>("OrderNumber");
                slaveDeviceId = comJToken.Value<string>("ParentId");
            })
            .Error((ex) => {
                throw new Exception("无法获取MODBUS串行端口", ex);
            }).Request();

            // The slave's own ParentId is needed because slave positions are looked up under the
            // slave's parent with Category "Slave".
            log.Debug("获取从站设备");
            string grandParentId = null;
            string deviceTypeName = null;
            ServerClient
            .CreateRequest("/Slave/GetDevice", slaveDeviceId)
            .Success((slaveDeviceObject) => {
                log.Debug("成功获取从站设备");
                JToken slaveJToken = slaveDeviceObject as JToken;
                deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");
                grandParentId = slaveJToken.Value<string>("ParentId");
            })
            .Error((ex) => {
                throw new Exception("无法获取从站设备", ex);
            }).Request();

            log.Debug("获取从站位置");
            string positionName = null;
            JToken getPositionParam = new JObject();
            getPositionParam["ParentId"] = grandParentId;
            getPositionParam["Category"] = "Slave";
            getPositionParam["DataId"] = slaveDeviceId;
            ServerClient
            .CreateRequest("/Position/GetResourceByDataId", getPositionParam)
            .Success((positionObject) => {
                log.Debug("成功获取从站位置");
                JToken positionJToken = positionObject as JToken;
                positionName = positionJToken.Value<string>("Name");
            })
            .Error((ex) => {
                throw new Exception("无法获取从站位置", ex);
            }).Request();

            // positionName must be non-null here, since PadLeft is called on it. PadLeft only
            // widens, so "5" becomes "05" while "123" stays "123". For example, position "5", type
            // "T1" and port order 2 give "A05_T1_C2".
            string namePart = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName + "_C" + comOrderNumber.ToString();
            // For the same example this gives "LOC(5) COM(2)", to which device descriptions append
            // " Device(n)".
            string descriptionPart = "LOC(" + positionName + ") COM(" + comOrderNumber.ToString() + ")";
            nameAndDescription = new JObject();
            nameAndDescription["ParentName"] = namePart;
            nameAndDescription["ParentDescription"] = descriptionPart;
            log.Debug("生成完成");
            return nameAndDescription;
        }
    }
}
