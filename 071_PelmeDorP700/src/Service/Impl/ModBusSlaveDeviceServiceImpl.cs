/*
 * Creates, edits and removes Modbus slave devices by chaining remote requests through the event
 * server client and a few data-link and presentation services. AddDevice first resolves serial
 * ports and a slave position. It then creates the device record, adds its network, serial and
 * property settings, binds a memory pointer and group, and creates a global variable group and its
 * variables. UpdateDevice rewrites the record and network settings, and moves the position, group
 * name and variables only when the position changes. DeleteDevice releases memory, group, position
 * and properties before deleting the record. Ids returned by early steps feed later ones, so the
 * order of steps matters.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P700.Slave.ModBus.Service;
using PelmeDor.Common.Service;
using TorvoLin;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// The attribute gives this service's name and its interface type. The class holds no state
    /// between calls other than these resource fields and the shared logger.
    /// </summary>
    [AppService(Names = new string[]
    {
        "ModBusSlaveDeviceService"
    }, Types = new Type[]
    {
        typeof(IModBusSlaveDeviceService)
    })]
    public class ModBusSlaveDeviceServiceImpl : IModBusSlaveDeviceService
    {
        // A single logger is shared by all instances. The debug lines mark each remote step, so
        // the log shows how far a sequence got before it failed.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Every remote step here uses the same chain: CreateRequest(path, payload), a Success
        // handler that copies the reply into a captured local, an Error handler, then Request().
        // The following lines read those locals after Request() returns, so the reply is taken to
        // be available by then.
        [AppResource]
        public IEventServerClient ServerClient;

        // Receives the finished area list in AddDevice so the device's variables can be updated.
        [AppResource("PresentationModBusSlaveVariableService")]
        public IPresentationVariableService PresentationVariableService;

        // Builds a new device's storage area list from its id and memory group id.
        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService;

        // Stores a new device's byte-order, string and write-code properties.
        [AppResource("DataLinkModBusPropertyService")]
        public IDataLinkModBusPropertyService DataLinkPropertyService;

        // Refreshes a device's variable list after UpdateDevice moves it to another position.
        [AppResource("DataLinkModBusVariableService")]
        public IDataLinkModBusVariableService DataLinkVariableService;

        // Converts the caller's GroupList into the area list that the variable service receives.
        [AppResource("ModBusDeviceHelper")]
        public IModBusDeviceHelper DeviceHelper;

        // Supplies the localized console message that is shown when a device is added.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // Shows the localized progress message on the user-facing console.
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        // param carries the owner (ParentId) and an optional COMList map from port type to port
        // id. slaveJToken carries the device settings plus its ETHList, COMList and GroupList. The
        // method returns the id the server assigns to the new device record. Every later step uses
        // that id as ParentId or DataId.
        public string AddDevice(JToken param, JToken slaveJToken)
        {
            // The translated text is later used as a composite format string, with the final
            // device name as argument 0.
            String msg = LanguageHelper.Translate("${P700.Component.Slave.AddModBusSlaveDeviceItem}");

            log.Debug("添加MODBUS从站设备...");
            String deviceId = null;
            // The owner id scopes the port list, position and memory pointer lookups below.
            String ownerId = param.Value<String>("ParentId");
            // A COMList supplied in param is used directly as the port map and skips the
            // controller port lookup below.
            JToken comListJToken = param["COMList"];
            String name = slaveJToken.Value<String>("Name");
            String deviceType = slaveJToken.Value<String>("DeviceType");
            String deviceTypeName = slaveJToken.Value<String>("DeviceTypeName");
            String positionName = slaveJToken.Value<String>("PositionName");
            String positionId = slaveJToken.Value<String>("PositionId");
            String protocol = slaveJToken.Value<String>("Protocol");
            // Value<int> on a missing key gives 0, so absent numeric settings are stored as 0.
            int delayTime = slaveJToken.Value<int>("DelayTime");
            int scanRate = slaveJToken.Value<int>("ScanRate");
            int tcpTimeout = slaveJToken.Value<int>("TCPTimeout");
            String tcpPort = slaveJToken.Value<String>("TCPPort");
            int addrType = slaveJToken.Value<int>("AddrType");
            // The as-casts leave a missing or non-array list as null.
            JArray ethJArray = slaveJToken["ETHList"] as JArray;
            JArray comJArray = slaveJToken["COMList"] as JArray;
            JArray groupJArray = slaveJToken["GroupList"] as JArray;

            if (comListJToken == null)
            {
                // 根据设备类型获取串口号ID
                log.Debug("获取控制器设备的串行端口列表");
                // This map links each port type to the id of the first controller port reported
                // with that type. AddCOMList later looks up each serial setting's PortType here to
                // fill in its DataId.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                //要进行申请资源用的
                JArray comPortJArray = null;
                ServerClient.CreateRequest("/COMPort/GetPortList", ownerId)
                    .Success(delegate (object comPortListObject)
                    {
                        log.Debug("成功获取控制器设备的串行端口列表");
                        comPortJArray = comPortListObject as JArray;
                    }).Error(delegate (Exception ex)
                    {
                        // Throwing inside the Error handler wraps the cause and aborts AddDevice
                        // before any device record is created.
                        throw new Exception("无法获取控制器设备的串行端口列表", ex);
                    }).Request();

                // If the controller reports no ports, the map stays empty and each serial setting
                // is added with no DataId.
                if (comPortJArray != null && comPortJArray.Count > 0)
                {
                    foreach (JToken comPortJToken in comPortJArray)
                    {
                        String portType = comPortJToken.Value<String>("PortType");
                        String comPortId = comPortJToken.Value<String>("Id");
                        // Only the first port of each type is kept. For example, ports [RS485 a,
                        // RS485 b, CAN c] give {RS485: a, CAN: c}.
                        if (!dic.ContainsKey(portType))
                        {
                            dic.Add(portType, comPortId);
                        }
                    }
                }
                // The map is stored as a JSON object so it can travel in comListParam and be read
                // back as a dictionary in AddCOMList.
                comListJToken = JObject.FromObject(dic);
            }

            // A caller-supplied PositionId is used as is, along with PositionName as given. The
            // position is resolved here only when PositionId is null or empty.
            if (positionId == null || positionId.Length < 1)
            {
                // 根据从站位置获取从站位置ID
                log.Debug("获取从站位置");
                // An empty name or "0" means no position was chosen. In that case the server picks
                // a free slave position under the owner and returns both its id and its name.
                if (positionName == null || positionName.Length < 1 || positionName == "0")
                {
                    // 重新分配从站位置
                    JToken positionJToken = new JObject();
                    positionJToken["ParentId"] = ownerId;
                    positionJToken["Category"] = "Slave";
                    ServerClient.CreateRequest("/Position/GetFreeResource", positionJToken)
                        .Success(delegate (object positionObject)
                        {
                            log.Debug("成功获取从站位置");
                            JToken positionJToken2 = positionObject as JToken;
                            positionId = positionJToken2.Value<String>("Id");
                            positionName = positionJToken2.Value<String>("Name");
                        }).Error(delegate (Exception ex)
                        {
                            throw new Exception("无法获取从站位置", ex);
                        }).Request();
                }
                else
                {
                    // Looking the position up by name also returns the DataId of any device
                    // already placed there.
                    String dataId = null;
                    JToken paramJToken = new JObject();
                    paramJToken["ParentId"] = ownerId;
                    paramJToken["Category"] = "Slave";
                    paramJToken["Name"] = positionName;
                    ServerClient.CreateRequest("/Position/GetResourceByKey", paramJToken)
                        .Success(delegate (object positionObject)
                        {
                            log.Debug("成功获取从站位置");
                            JToken positionJToken = positionObject as JToken;
                            positionId = positionJToken.Value<String>("Id");
                            positionName = positionJToken.Value<String>("Name");
                            dataId = positionJToken.Value<String>("DataId");
                        }).Error(delegate (Exception ex)
                        {
                            throw new Exception("无法获取从站位置", ex);
                        }).Request();

                    // If the position already holds a device, that device is deleted first so the
                    // new one can take the position at the allocation step below.
                    if (dataId != null && dataId.Length > 0)
                    {
                        // 删除旧的从站设备
                        log.Debug("删除旧的从站设备");
                        ServerClient.CreateRequest("/DataLink/SlaveDevice/DeleteDevice", dataId)
                            .Success(delegate (object _)
                            {
                                log.Debug("成功删除旧的从站设备");
                            }).Error(delegate (Exception ex)
                            {
                                throw new Exception("无法删除旧的从站设备", ex);
                            }).Request();
                    }
                }
            }

            // 从站设备名称
            if (name == null || name.Length < 1)
            {
                // An unnamed device is named after its position, padded to two digits: position
                // "3" gives "Slave_03", and "12" stays "Slave_12". By this point positionName
                // comes either from the input or from the lookups above.
                name = "Slave_" + positionName.PadLeft(2, '0');
            }

            // 控制台显示
            msg = String.Format(msg, name);
            // The message is shown once the name is final and before the device record is created.
            LoggerGUI.ShowMessage(msg);

            // 智控王组态名称
            String gGroupName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;

            // 从站设备描述
            String deviceDescription = "LOC(" + positionName + ")";

            //调用数据库模块添加ModBusSlaveDevice设备
            log.Debug("调用数据库模块添加从站设备");
            // The new record starts with Status 1 and a description built from the position, for
            // example "LOC(3)".
            JToken slaveParam = new JObject();
            slaveParam["ParentId"] = ownerId;
            slaveParam["Name"] = name;
            slaveParam["Category"] = "SlaveDevice";
            slaveParam["DeviceType"] = deviceType;
            slaveParam["DeviceTypeName"] = deviceTypeName;
            slaveParam["Protocol"] = protocol;
            slaveParam["DelayTime"] = delayTime;
            slaveParam["ScanRate"] = scanRate;
            slaveParam["TCPTimeout"] = tcpTimeout;
            slaveParam["TCPPort"] = tcpPort;
            slaveParam["AddrType"] = addrType;
            slaveParam["Status"] = 1;
            slaveParam["Description"] = deviceDescription;
            // From here on, the returned deviceId is the parent of every setting and the DataId of
            // every allocation.
            ServerClient.CreateRequest("/Slave/AddDevice", slaveParam)
                .Success(delegate (object deviceIdObject)
                {
                    log.Debug("数据库模块成功添加从站设备");
                    deviceId = deviceIdObject as String;
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("数据库模块未能成功添加从站设备", ex);
                }).Request();

            // 调用数据库模块添加网络配置
            log.Debug("添加网络配置列表");
            // Each ETHList entry is stored as a network setting owned by the new device.
            JToken ethListParam = new JObject();
            ethListParam["ParentId"] = deviceId;
            this.AddETHList(ethListParam, ethJArray);

            // 调用数据库模块添加串行端口配置
            log.Debug("添加串行端口配置列表");
            // comListParam carries both the device id and the port-type map, which AddCOMList
            // unpacks.
            JToken comListParam = new JObject();
            comListParam["ParentId"] = deviceId;
            comListParam["COMList"] = comListJToken;
            this.AddCOMList(comListParam, comJArray);

            //调用数据库模块添加ModBusSlave属性
            log.Debug("添加ModbusRTU设备属性");
            // Empty or missing order and encoding properties fall back to fixed defaults: "1" for
            // the three byte orders and the string order, and "0" for the string encoding.
            string byte16Order = slaveJToken.Value<String>("Byte16Order");
            if (string.IsNullOrEmpty(byte16Order))
            {
                byte16Order = "1";
            }
            string byte32Order = slaveJToken.Value<String>("Byte32Order");
            if (string.IsNullOrEmpty(byte32Order))
            {
                byte32Order = "1";
            }
            string byte64Order = slaveJToken.Value<String>("Byte64Order");
            if (string.IsNullOrEmpty(byte64Order))
            {
                byte64Order = "1";
            }
            string stringOrder = slaveJToken.Value<String>("StringOrder");
            if (string.IsNullOrEmpty(stringOrder))
            {
                stringOrder = "1";
            }
            string stringEncode = slaveJToken.Value<String>("StringEncode");
            if (string.IsNullOrEmpty(stringEncode))
            {
                stringEncode = "0";
            }
            // The write function codes default to 5 and 6, the standard Modbus codes for writing a
            // single coil and a single holding register.
            string writeSingleCoilCode = slaveJToken.Value<String>("WriteSingleCoilCode");
            if (string.IsNullOrEmpty(writeSingleCoilCode))
            {
                writeSingleCoilCode = "5";
            }
            string writeSingleHoldCode = slaveJToken.Value<String>("WriteSingleHoldCode");
            if (string.IsNullOrEmpty(writeSingleHoldCode))
            {
                writeSingleHoldCode = "6";
            }

            JToken slavePropertyJToken = new JObject();
            slavePropertyJToken["ParentId"] = deviceId;
            slavePropertyJToken["Byte16Order"] = byte16Order;
            slavePropertyJToken["Byte32Order"] = byte32Order;
            slavePropertyJToken["Byte64Order"] = byte64Order;
            slavePropertyJToken["StringOrder"] = stringOrder;
            slavePropertyJToken["StringEncode"] = stringEncode;
            slavePropertyJToken["WriteSingleCoilCode"] = writeSingleCoilCode;
            slavePropertyJToken["WriteSingleHoldCode"] = writeSingleHoldCode;
            // The property record is keyed by ParentId = deviceId and stored through the data-link
            // property service rather than a direct request.
            this.DataLinkPropertyService.AddProperty(slavePropertyJToken);

            // 分配从站位置
            log.Debug("分配从站位置");
            // This binds the position chosen or looked up above to the new device. UpdateDevice
            // and DeleteDevice later find the position again through this DataId.
            JToken positionAllocParamJToken = new JObject();
            positionAllocParamJToken["ResourceId"] = positionId;
            positionAllocParamJToken["DataId"] = deviceId;
            ServerClient.CreateRequest("/Position/AllocResource", positionAllocParamJToken)
                .Success(delegate (object _)
                {
                    log.Debug("成功分配从站位置");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法分配从站位置", ex);
                }).Request();

            // 获取从站内存分组指针
            log.Debug("获取从站内存分组指针");
            // The memory pointer is requested in storage area M3 with pointer type Slave under the
            // owner. Its id is then used both to find the memory group and to bind the pointer to
            // the device.
            String mPointerId = null;
            JToken mPointerJToken = new JObject();
            mPointerJToken["ParentId"] = ownerId;
            mPointerJToken["StorageArea"] = "M3";
            mPointerJToken["PointerType"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetFreePointer", mPointerJToken)
                .Success(delegate (object mPointerObject)
                {
                    log.Debug("成功获取从站内存分组指针");
                    JToken mPointerResultJToken = mPointerObject as JToken;
                    mPointerId = mPointerResultJToken.Value<String>("Id");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法获取从站内存分组指针", ex);
                }).Request();

            // 获取从站内存分组
            log.Debug("获取从站内存分组");
            // The memory group is looked up with the pointer id as its DataId, so this step must
            // come after the pointer request.
            String mBlockId = null;
            JToken mGroupJToken = new JObject();
            mGroupJToken["DataId"] = mPointerId;
            mGroupJToken["StorageArea"] = "M3";
            mGroupJToken["Category"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", mGroupJToken)
                .Success(delegate (object mBlockObject)
                {
                    log.Debug("成功获取从站内存分组");
                    JToken mBlockJToken = mBlockObject as JToken;
                    mBlockId = mBlockJToken.Value<String>("Id");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法获取从站内存分组", ex);
                }).Request();

            // 分配从站内存分组指针
            log.Debug("分配从站内存分组指针");
            // Binds the pointer to the device; DeleteDevice finds the pointer again through this
            // DataId.
            JToken mPointerAllocParamJToken = new JObject();
            mPointerAllocParamJToken["PointerId"] = mPointerId;
            mPointerAllocParamJToken["DataId"] = deviceId;
            ServerClient.CreateRequest("/TMMM/AllocPointer", mPointerAllocParamJToken)
                .Success(delegate (object _)
                {
                    log.Debug("成功分配从站内存分组指针");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法分配从站内存分组指针", ex);
                }).Request();

            //调用数据库模块添加存储区域
            log.Debug("添加MODBUS存储区域列表");
            // The storage areas are created under the device and tied to the memory group found
            // above.
            JToken areaListParam = new JObject();
            areaListParam["ParentId"] = deviceId;
            areaListParam["MBlockId"] = mBlockId;

            this.DataLinkAreaService.AddAreaList(areaListParam);

            // 调用数据库模块  新增组态分组名称并分配
            log.Debug("添加MODBUS从站设备的全局变量分组");
            // The global variable group is keyed by DataId = deviceId and named after the position
            // and device type. For example, position "3" with type name T gives "A03_T".
            JToken gGroupJToken = new JObject();
            gGroupJToken["DataId"] = deviceId;
            gGroupJToken["Name"] = gGroupName;
            gGroupJToken["Category"] = "ModBusSlave";
            gGroupJToken["Description"] = "MODBUS从站设备全局变量分组";
            this.ServerClient.CreateRequest("/CALVOMEX/AddGroup", gGroupJToken)
                .Success(delegate (Object _)
                {
                    log.Debug("成功添加MODBUS从站设备的全局变量分组");
                })
                .Error(delegate (Exception ex)
                {
                    throw new Exception("无法添加MODBUS从站设备的全局变量分组", ex);
                })
                .Request();

            // Variables are created only when GroupList is present and non-empty and converts to a
            // non-empty area list. Otherwise the device keeps an empty variable group.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                var gAreaJArray = this.DeviceHelper.ToAreaList(groupJArray);
                // 使用分组的数据，向变量服务器更新变量列表，并刷新变量
                if (gAreaJArray != null && gAreaJArray.Count > 0)
                {
                    log.Debug("添加MODBUS变量列表");
                    JToken gVariableJToken = new JObject();
                    gVariableJToken["ParentId"] = deviceId;
                    // ParentName is the group name without the type suffix, for example "A03".
                    // GGroupId reuses the device id, which is the same key the group was created
                    // with.
                    gVariableJToken["ParentName"] = "A" + positionName.PadLeft(2, '0');
                    gVariableJToken["ParentDescription"] = deviceDescription;
                    gVariableJToken["GGroupId"] = deviceId;
                    gVariableJToken["GGroupMame"] = gGroupName;
                    gVariableJToken["AreaList"] = gAreaJArray;
                    this.PresentationVariableService.UpdateVariableList(gVariableJToken);
                }
            }

            log.Debug("添加完成");
            // Returns the id from the device creation step, after every other step has finished
            // without throwing.
            return deviceId;
        }

        // param must carry Id, the new settings, PositionName, PositionId and an ETHList of
        // existing network settings with their own ids. The stored record is read first, so any
        // fields not set here keep their stored values.
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改MODBUS从站设备...");
            String deviceId = param.Value<String>("Id");
            String name = param.Value<String>("Name");
            String positionName = param.Value<String>("PositionName");
            String positionId = param.Value<String>("PositionId");
            String protocol = param.Value<String>("Protocol");
            int delayTime = param.Value<int>("DelayTime");
            int scanRate = param.Value<int>("ScanRate");
            int tcpTimeout = param.Value<int>("TCPTimeout");
            int tcpPort = param.Value<int>("TCPPort");
            int addrType = param.Value<int>("AddrType");
            JArray ethJArray = param["ETHList"] as JArray;

            // 调用数据库模块获取需要修改的从站设备
            log.Debug("调用数据库模块获取需要修改的从站设备");
            // The stored record supplies ParentId and DeviceTypeName, which the update payload
            // does not carry.
            JToken slaveJToken = null;
            ServerClient.CreateRequest("/Slave/GetDevice", deviceId)
                .Success(delegate (object slaveObject)
                {
                    log.Debug("数据库模块成功获取需要修改的从站设备");
                    slaveJToken = slaveObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法获取需要修改的从站设备", ex);
                }).Request();

            String ownerId = slaveJToken.Value<String>("ParentId");
            String deviceTypeName = slaveJToken.Value<String>("DeviceTypeName");

            // 智控王组态名称
            String gGroupName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;

            // 从站设备描述
            String deviceDescription = "LOC(" + positionName + ")";

            // 调用数据库模块修改从站设备
            log.Debug("调用数据库模块修改从站设备");
            // Only the listed fields are overwritten on the fetched record; the rest of the record
            // is sent back unchanged.
            slaveJToken["Name"] = name;
            slaveJToken["Protocol"] = protocol;
            slaveJToken["DelayTime"] = delayTime;
            slaveJToken["ScanRate"] = scanRate;
            slaveJToken["TCPTimeout"] = tcpTimeout;
            slaveJToken["TCPPort"] = tcpPort;
            slaveJToken["AddrType"] = addrType;
            slaveJToken["Description"] = deviceDescription;
            ServerClient.CreateRequest("/Slave/UpdateDevice", slaveJToken)
                .Success(delegate (object _)
                {
                    log.Debug("数据库模块成功修改从站设备");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("数据库模块未能成功修改从站设备", ex);
                }).Request();

            // 调用数据库模块修改网络配置列表
            log.Debug("修改网络配置列表");
            // Network settings are edited in place by their own ids; no entries are added or
            // removed here.
            this.UpdateETHList(ethJArray);

            //调用数据库模块修改从站设备的位置分配
            log.Debug("获取旧的从站设备位置");
            // The current position is found through the device id that was bound to it when the
            // device was added.
            String oldPositionId = null;
            JToken oldPositionGetParamJToken = new JObject();
            oldPositionGetParamJToken["ParentId"] = ownerId;
            oldPositionGetParamJToken["Category"] = "Slave";
            oldPositionGetParamJToken["DataId"] = deviceId;
            ServerClient.CreateRequest("/Position/GetResourceByDataId", oldPositionGetParamJToken)
                .Success(delegate (object oldPositionObject)
                {
                    log.Debug("成功获取旧的从站设备位置");
                    JToken oldPositionJToken = oldPositionObject as JToken;
                    oldPositionId = oldPositionJToken.Value<String>("Id");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法获取旧的从站设备位置", ex);
                }).Request();
            // Position, group name and variables change only when the requested PositionId differs
            // from the current one. With the same PositionId, a new PositionName changes only the
            // device description set above.
            if (oldPositionId != positionId)
            {
                // 释放旧的从站设备位置
                log.Debug("释放旧的从站设备位置");
                // The old position is freed before the new one is allocated, leaving the device
                // with exactly one position.
                ServerClient.CreateRequest("/Position/FreeResource", oldPositionId)
                    .Success(delegate (object _)
                    {
                        log.Debug("成功释放旧的从站设备位置");
                    }).Error(delegate (Exception ex)
                    {
                        throw new Exception("无法释放旧的从站设备位置", ex);
                    }).Request();

                // 分配新的从站设备位置
                log.Debug("分配从站设备位置");
                JToken positionAllocParamJToken = new JObject();
                positionAllocParamJToken["ResourceId"] = positionId;
                positionAllocParamJToken["DataId"] = deviceId;
                ServerClient.CreateRequest("/Position/AllocResource", positionAllocParamJToken)
                    .Success(delegate (object _)
                    {
                        log.Debug("成功分配从站设备位置");
                    }).Error(delegate (Exception ex)
                    {
                        throw new Exception("无法分配从站设备位置", ex);
                    }).Request();

                // 修改从站设备组态分组名称
                log.Debug("获取MODBUS从站设备的全局变量分组");
                // The group is fetched by device id and rewritten with the new name and
                // description. For example, moving to position "7" gives "A07_" followed by the
                // stored type name.
                JToken gGroupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", deviceId)
                    .Success(delegate (object gGroupObject)
                    {
                        log.Debug("成功获取MODBUS从站设备的全局变量分组");
                        gGroupJToken = gGroupObject as JToken;
                    }).Error(delegate (Exception ex)
                    {
                        throw new Exception("无法获取MODBUS从站设备的全局变量分组", ex);
                    }).Request();

                // 调用数据库模块  修改组态分组名称
                log.Debug("修改MODBUS从站设备的全局变量分组");
                gGroupJToken["Name"] = gGroupName;
                gGroupJToken["Description"] = deviceDescription;
                ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", gGroupJToken)
                    .Success(delegate (object _)
                    {
                        log.Debug("成功修改MODBUS从站设备的全局变量分组");
                    })
                    .Error(delegate (Exception ex)
                    {
                        throw new Exception("无法修改MODBUS从站设备的全局变量分组", ex);
                    })
                    .Request();

                // 刷新变量列表
                log.Debug("刷新MODBUS变量列表");
                // The variable list is refreshed with the new parent name and description so the
                // variables follow the new position.
                String parentName = "A" + positionName.PadLeft(2, '0');
                JToken flushVariableParam = new JObject();
                flushVariableParam["ParentId"] = deviceId;
                flushVariableParam["ParentName"] = parentName;
                flushVariableParam["ParentDescription"] = deviceDescription;
                this.DataLinkVariableService.FlushVariableList(flushVariableParam);
            }

            log.Debug("修改完成");
        }

        // param must carry the device Id and its owner ParentId; the owner scopes the pointer and
        // position lookups.
        public void DeleteDevice(JToken param)
        {
            log.Debug("删除MODBUS从站设备...");
            String deviceId = param.Value<String>("Id");
            String ownerId = param.Value<String>("ParentId");

            {
                //删除智控王变量存储器
                //找到变量存储器
                log.Debug("获取从站设备内存分组指针");
                // The memory pointer is found through the device id it was bound to in AddDevice.
                // Its id then keys the memory group lookup.
                String mPointerId = null;
                JToken mPointerJToken = new JObject();
                mPointerJToken["ParentId"] = ownerId;
                mPointerJToken["StorageArea"] = "M3";
                mPointerJToken["PointerType"] = "Slave";
                mPointerJToken["DataId"] = deviceId;
                ServerClient.CreateRequest("/TMMM/GetPointerByDataId", mPointerJToken)
                    .Success(delegate (object mPointerObject)
                    {
                        log.Debug("成功获取从站设备内存分组指针");
                        JToken mPointerResultJToken = mPointerObject as JToken;
                        mPointerId = mPointerResultJToken.Value<String>("Id");
                    }).Error(delegate (Exception ex)
                    {
                        throw new Exception("无法获取从站设备内存分组指针", ex);
                    }).Request();

                // 获取
                log.Debug("获取从站设备内存分组");
                String mBlockId = null;
                JToken mGroupJToken = new JObject();
                mGroupJToken["DataId"] = mPointerId;
                mGroupJToken["StorageArea"] = "M3";
                mGroupJToken["Category"] = "Slave";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", mGroupJToken)
                    .Success(delegate (object mBlockObject)
                    {
                        log.Debug("成功获取从站设备内存分组");
                        JToken mBlockJToken = mBlockObject as JToken;
                        mBlockId = mBlockJToken.Value<String>("Id");
                    }).Error(delegate (Exception ex)
                    {
                        throw new Exception("无法获取从站设备内存分组", ex);
                    }).Request();

                // 清空从站设备内存分组
                log.Debug("清空从站设备内存分组");
                // The group is cleared before the pointer is freed, while the pointer id is still
                // known.
                ServerClient.CreateRequest("/TMMM/ClearGroup", mBlockId)
                    .Success(delegate (object _)
                    {
                        log.Debug("成功清空从站设备内存分组");
                    }).Error(delegate (Exception ex)
                    {
                        throw new Exception("无法清空从站设备内存分组", ex);
                    }).Request();

                // 释放
                log.Debug("释放从站设备内存分组指针");
                ServerClient.CreateRequest("/TMMM/FreePointer", mPointerId)
                    .Success(delegate (object _)
                    {
                        log.Debug("成功释放从站设备内存分组指针");
                    }).Error(delegate (Exception ex)
                    {
                        throw new Exception("无法释放从站设备内存分组指针", ex);
                    }).Request();

            }

            //删除从站设备的全局变量分组
            log.Debug("删除从站设备的全局变量分组");
            // The global variable group is removed by the device id it was created with.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                    .Success(delegate (object _)
                    {
                        log.Debug("成功删除从站设备的全局变量分组");
                    })
                .Error(delegate (Exception ex)
                {
                    throw new Exception("无法删除从站设备的全局变量分组", ex);
                })
                .Request();

            // 获取从站设备位置
            log.Debug("获取从站设备的位置");
            // The position is found by device id and freed so another device can take it.
            String positionId = null;
            JToken positionGetParamJToken = new JObject();
            positionGetParamJToken["ParentId"] = ownerId;
            positionGetParamJToken["Category"] = "Slave";
            positionGetParamJToken["DataId"] = deviceId;
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionGetParamJToken)
                .Success(delegate (object positionObject)
                {
                    log.Debug("成功获取从站设备的位置");
                    JToken positionJToken = positionObject as JToken;
                    positionId = positionJToken.Value<String>("Id");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法获取从站设备的位置", ex);
                }).Request();

            // 释放从站设备位置
            log.Debug("释放从站设备的位置");
            ServerClient.CreateRequest("/Position/FreeResource", positionId)
                .Success(delegate (object _)
                {
                    log.Debug("成功释放从站设备的位置");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("无法释放从站设备的位置", ex);
                }).Request();

            // 调用数据库模块删除ModBusSlave属性
            log.Debug("调用数据库模块删除ModBusSlave属性");
            // Unlike the other steps, a failure here is only logged, so deletion goes on to remove
            // the device record.
            ServerClient.CreateRequest("/ModBus/DeletePropertyByParentId", deviceId)
                .Success(delegate (object _)
                {
                    log.Debug("数据库模块成功删除ModBusSlave属性");
                }).Error(delegate (Exception ex)
                {
                    log.Debug("数据库模块未能成功删除ModBusSlave属性");
                }).Request();

            // 调用数据库模块删除SlaveDevice设备
            log.Debug("调用数据库模块删除从站设备");
            // The device record is deleted last, after every lookup keyed on its id has run.
            ServerClient.CreateRequest("/Slave/DeleteDevice", deviceId)
                .Success(delegate (object _)
                {
                    log.Debug("数据库模块成功删除从站设备");
                })
                .Error(delegate (Exception ex)
                {
                    throw new Exception("数据库模块未能成功删除从站设备", ex);
                })
                .Request();

            log.Debug("删除完成");
        }
        // Adds one network setting per entry under param's ParentId. An entry that fails throws,
        // and entries added before it stay stored.
        private void AddETHList(JToken param, JArray ethJArray)
        {
            log.Debug("添加MODBUS从站设备的网络配置列表...");
            foreach (JToken ethJToken in ethJArray)
            {
                this.AddETH(param, ethJToken);
            }
            log.Debug("添加完成");
        }

        // Returns the id the server gives to the new network setting.
        private String AddETH(JToken param, JToken ethJToken)
        {
            log.Debug("添加MODBUS从站设备的网络配置...");
            String ethId = null;
            String ownerId = param.Value<String>("ParentId");
            String name = ethJToken.Value<String>("Name");
            String path = ethJToken.Value<String>("Path");
            String ipAddress = ethJToken.Value<String>("IPAddress");
            bool enable = ethJToken.Value<bool>("Enable");
            int orderNumber = ethJToken.Value<int>("OrderNumber");
            // An unnamed entry is named after its order plus one: OrderNumber 0 gives "ip1", and 2
            // gives "ip3".
            if (name == null || name.Length < 1)
            {
                name = "ip" + (orderNumber + 1).ToString();
            }

            // 调用数据库模块添加网络配置
            log.Debug("调用数据库模块添加网络配置");
            JToken ethParam = new JObject();
            ethParam["ParentId"] = ownerId;
            ethParam["Name"] = name;
            ethParam["Path"] = path;
            ethParam["IPAddress"] = ipAddress;
            ethParam["Enable"] = enable;
            ethParam["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/ETHProtocol/AddProtocol", ethParam)
                .Success(delegate (object ethIdObject)
                {
                    log.Debug("数据库模块成功添加网络配置");
                    ethId = ethIdObject as String;
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("数据库模块无法添加添加网络配置", ex);
                }).Request();

            log.Debug("添加完成");
            return ethId;
        }

        // param's COMList must be a JSON object mapping port type to port id, as built in
        // AddDevice. Each serial setting receives the id for its PortType as DataId.
        private void AddCOMList(JToken param, JArray comJArray)
        {
            log.Debug("添加MODBUS从站设备的串行端口配置列表...");
            String ownerId = param.Value<String>("ParentId");
            JToken comListJToken = param["COMList"];
            Dictionary<string, string> dic = comListJToken.ToObject<Dictionary<string, string>>();
            foreach (JToken comJToken in comJArray)
            {
                String portType = comJToken.Value<String>("PortType");
                String comPortId = null;
                // TryGetValue leaves comPortId null for a port type that is not in the map, so the
                // setting is stored with no port id.
                dic.TryGetValue(portType, out comPortId);

                JToken comParam = new JObject();
                comParam["ParentId"] = ownerId;
                comParam["DataId"] = comPortId;
                this.AddCOM(comParam, comJToken);
            }
            log.Debug("添加完成");
        }

        // Fills in defaults for empty serial fields, stores the setting, and returns the id the
        // server assigns to it.
        private String AddCOM(JToken param, JToken comJToken)
        {
            log.Debug("添加MODBUS从站设备的串行端口配置...");
            String portId = null;
            String ownerId = param.Value<String>("ParentId");
            String comPortId = param.Value<String>("DataId");
            String name = comJToken.Value<String>("Name");
            String portType = comJToken.Value<String>("PortType");
            String portTypeName = comJToken.Value<String>("PortTypeName");
            String path = comJToken.Value<String>("Path");
            String baudRate = comJToken.Value<String>("BaudRate");
            String dataBit = comJToken.Value<String>("DataBit");
            String checkBit = comJToken.Value<String>("CheckBit");
            String stopBit = comJToken.Value<String>("StopBit");
            String timeout = comJToken.Value<String>("Timeout");
            bool enable = comJToken.Value<bool>("Enable");
            int orderNumber = comJToken.Value<int>("OrderNumber");
            if (name == null || name.Length < 1)
            {
                // OrderNumber 1 with PortTypeName X gives "COM1(X)". Unlike network names, the
                // order number is used without adding one.
                name = "COM" + orderNumber.ToString() + "(" + portTypeName + ")";
            }
            // An empty or "0" baud rate gets a default only for RS485 and CAN; other port types
            // keep the value as read.
            if (baudRate == null || baudRate.Length < 1 || baudRate == "0")
            {
                //波特率
                if (portType == "RS485")
                {
                    baudRate = "2000000";
                }
                else if (portType == "CAN")
                {
                    baudRate = "1000000";
                }
            }
            // Data, parity and stop bits get defaults only for RS485: "8", "None" and "1". A
            // parity of "N" is also rewritten to "None".
            if (portType == "RS485")
            {
                if (dataBit == null || dataBit.Length < 1 || dataBit == "0")
                {
                    dataBit = "8";
                }
                if (checkBit == null || checkBit.Length < 1 || checkBit == "0" || checkBit == "N")
                {
                    checkBit = "None";
                }
                if (stopBit == null || stopBit.Length < 1 || stopBit == "0")
                {
                    stopBit = "1";
                }
            }

            // 调用数据库模块添加串行端口协议
            log.Debug("调用数据库模块添加从站串行端口协议");
            JToken comParam = new JObject();
            comParam["ParentId"] = ownerId;
            comParam["DataId"] = comPortId;
            comParam["Name"] = name;
            comParam["PortType"] = portType;
            comParam["PortTypeName"] = portTypeName;
            comParam["Path"] = path;
            comParam["BaudRate"] = baudRate;
            comParam["DataBit"] = dataBit;
            comParam["CheckBit"] = checkBit;
            comParam["StopBit"] = stopBit;
            comParam["Timeout"] = timeout;
            comParam["Enable"] = enable;
            comParam["OrderNumber"] = orderNumber;
            // A failure here throws and stops AddDevice, with the device record and any earlier
            // settings already stored.
            ServerClient.CreateRequest("/SlaveCOMProtocol/AddProtocol", comParam)
                .Success(delegate (object portIdObject)
                {
                    log.Debug("数据库模块成功添加从站串行端口协议");
                    portId = portIdObject as String;
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("数据库模块未能成功添加从站串行端口协议");
                }).Request();

            log.Debug("添加完成");
            return portId;
        }

        // Updates each entry in turn by its Id. The array is iterated directly, so it must be
        // present.
        public void UpdateETHList(JArray ethJArray)
        {
            log.Debug("修改MODBUS从站设备的网络配置列表...");
            foreach (JToken ethJToken in ethJArray)
            {
                this.UpdateETH(ethJToken);
            }
            log.Debug("修改完成");
        }

        // Only IPAddress and Enable are sent, keyed by the setting's Id as ProtocolId; name, path
        // and order stay as stored.
        public void UpdateETH(JToken ethJToken)
        {
            log.Debug("修改MODBUS从站设备的网络配置...");
            String ethId = ethJToken.Value<String>("Id");
            String ipAddress = ethJToken.Value<String>("IPAddress");
            bool enable = ethJToken.Value<bool>("Enable");

            // 调用数据库模块修改网络配置
            log.Debug("调用数据库模块修改网络配置");
            JToken ethParam = new JObject();
            ethParam["ProtocolId"] = ethId;
            ethParam["IPAddress"] = ipAddress;
            ethParam["Enable"] = enable;
            ServerClient.CreateRequest("/ETHProtocol/UpdateIPAddressAndEnable", ethParam)
                .Success(delegate (object _)
                {
                    log.Debug("数据库模块成功修改网络配置");
                }).Error(delegate (Exception ex)
                {
                    throw new Exception("数据库模块未能成功修改网络配置", ex);
                }).Request();
            log.Debug("修改完成");
        }
    }
}
