/*
 * Creates, edits and removes slave device records under a controller by sending a sequence of JSON
 * requests through ServerClient, one resource per request. AddDevice resolves the controller's
 * serial ports and a slave position, creates the device record, and then attaches protocol,
 * network, serial, position, memory and module records to the id it gets back. UpdateDevice
 * rewrites the stored record, network addresses and serial timeouts, and when the position changes
 * it moves the device and refreshes its modules. DeleteDevice releases modules, memory and the
 * position, and deletes the device record last. Each request reports through Success and Error
 * callbacks; where a Success callback stores a result in a local, the following steps read that
 * local after Request() returns and so depend on that order.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Keeps no per-call state: each method builds its own request objects, and the only members
    /// shared between calls are the static logger and the four service references below.
    /// </summary>
    [AppService(Names = new string[] { "CI710SlaveDeviceService" }, Types = new Type[] { typeof(ICI710SlaveDeviceService) })]
    public class CI710SlaveDeviceServiceImpl : ICI710SlaveDeviceService
    {      
        // One logger is shared by all instances; every progress step in this class is logged at
        // Debug level.
        private static Logger log = LogManager.GetCurrentClassLogger();
        // The four service fields are public and never assigned in this class, so they must be set
        // before any method runs; otherwise the first call on a null field throws
        // NullReferenceException.
        [AppResource]
        public IEventServerClient ServerClient;
        // Handles the module lists: AddModuleList in AddDevice, FlushModuleList in UpdateDevice
        // and DeleteModuleList in DeleteDevice.
        [AppResource("DataLinkChannelGroupService")]
        public IDataLinkChannelGroupService ChannelGroupService;
        // Used only to turn the message key into a display template at the start of AddDevice.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        // Shows the formatted add message once per AddDevice call, after the device name is
        // settled.
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;
        
        // param supplies the controller id (ParentId) and optionally COMList, an object mapping
        // each PortType to the controller's port Id; slaveJToken supplies the new device's
        // settings plus ETHList, COMList and ModuleList arrays. Returns the id that
        // /Slave/AddDevice hands back, or null if that result is not a string. Steps 5 to 11 all
        // key on this id, which is why the device record is created before any of them.
        public string AddDevice(JToken param, JToken slaveJToken)
        {
            // The translated text is held as a format template and only filled at step 3, once the
            // final device name is known.
            string msg = LanguageHelper.Translate("${P700.Component.Slave.AddCI710DeviceItem}");
            log.Debug("添加通道控制器从站设备...");
            string deviceId = null;
            string parentId = param.Value<string>("ParentId");            
            // When the caller already has the PortType-to-Id map, step 1 is skipped and that
            // object is reused as given.
            JToken comPortObject = param["COMList"];
            string name = slaveJToken.Value<string>("Name");
            string deviceType = slaveJToken.Value<string>("DeviceType");
            string deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");
            string positionName = slaveJToken.Value<string>("PositionName");
            string positionId = slaveJToken.Value<string>("PositionId");
            string protocol = slaveJToken.Value<string>("Protocol");
            string delayTime = slaveJToken.Value<string>("DelayTime");
            string scanRate = slaveJToken.Value<string>("ScanRate");
            string tcpTimeout = slaveJToken.Value<string>("TCPTimeout");
            string addrType = slaveJToken.Value<string>("AddrType");
            string ipAddress = slaveJToken.Value<string>("IPAddress");
            // as JArray gives null when a key is missing or is not an array. ETHList is
            // dereferenced in AddETHList and COMList is enumerated in AddCOMList, so both must be
            // arrays; ModuleList may be absent.
            JArray ethArray = slaveJToken["ETHList"] as JArray;
            JArray comArray = slaveJToken["COMList"] as JArray;
            JArray moduleArray = slaveJToken["ModuleList"] as JArray;
            
            // 1.获取最终空闲串行端口列表
            if (comPortObject == null)
            {
                log.Debug("获取控制器设备的串行端口列表");
                Dictionary<string, string> comConfigDict = new Dictionary<string, string>();
                JArray comPortJArray = null;
                // The controller's id is the request body. The Success callback stores the
                // returned array, and the lines below read it after Request() returns.
                ServerClient.CreateRequest("/COMPort/GetPortList", parentId)
                    .Success(delegate(object comPortListObject) {
                        log.Debug("成功获取控制器设备的串行端口列表");
                        comPortJArray = comPortListObject as JArray;
                    })
                    .Error(delegate(Exception ex) {
                        // A failed request becomes an exception that carries the service error as
                        // its InnerException.
                        throw new Exception("无法获取控制器设备的串行端口列表", ex);
                    })
                    .Request();
                // An empty or missing port list gives an empty map, so each serial entry is then
                // added without a controller port, like one whose PortType the controller lacks.
                if (comPortJArray != null && comPortJArray.Count > 0)
                {
                    // Keeps the first port Id for each PortType. Example: ports {RS485,a},
                    // {RS485,b} and {CAN,c} give {"RS485":"a","CAN":"c"}, so later RS485 entries
                    // all link to port a.
                    foreach (JToken com in comPortJArray)
                    {
                        string portType = com.Value<string>("PortType");
                        string comId = com.Value<string>("Id");
                        // ContainsKey(null) throws ArgumentNullException, so every returned port
                        // needs a PortType.
                        if (!comConfigDict.ContainsKey(portType)) {
                            comConfigDict.Add(portType, comId);
                        }
                    }
                }
                // Serialised into a JSON object keyed by PortType, the same shape a caller can
                // pass in, so AddCOMList reads either one back the same way.
                comPortObject = JObject.FromObject(comConfigDict);
            }
            
            // 2.获取最终从站位置
            if (positionId == null || positionId.Length < 1)
            {
                // Without a PositionId, the position is resolved from PositionName. A given
                // PositionId is used directly, and PositionName is taken as is, because it still
                // feeds the default name, ioxName and description.
                log.Debug("获取从站位置");
                // An empty name or "0" asks the server for any free Slave position under this
                // controller, and the reply fills both positionId and positionName.
                if (positionName == null || positionName.Length < 1 || positionName == "0")
                {
                    JToken positionParam = new JObject();
                    positionParam["ParentId"] = parentId;
                    positionParam["Category"] = "Slave";
                    ServerClient.CreateRequest("/Position/GetFreeResource", positionParam)
                        .Success(delegate(object positionObject) {
                            log.Debug("成功获取从站位置");
                            JToken positionJToken = positionObject as JToken;
                            positionId = positionJToken.Value<string>("Id");
                            positionName = positionJToken.Value<string>("Name");
                        })
                        .Error(delegate(Exception ex) {
                            throw new Exception("无法获取从站位置", ex);
                        })
                        .Request();
                }
                else
                {
                    // Otherwise the named Slave position is looked up. Its DataId is the id of a
                    // device that already holds the position, or empty when it is free.
                    string dataId = null;
                    JToken positionParam = new JObject();
                    positionParam["ParentId"] = parentId;
                    positionParam["Category"] = "Slave";
                    positionParam["Name"] = positionName;
                    ServerClient.CreateRequest("/Position/GetResourceByKey", positionParam)
                        .Success(delegate(object positionObject) {
                            log.Debug("成功获取从站位置");
                            JToken positionJToken = positionObject as JToken;
                            positionId = positionJToken.Value<string>("Id");
                            positionName = positionJToken.Value<string>("Name");
                            dataId = positionJToken.Value<string>("DataId");
                        })
                        .Error(delegate(Exception ex) {
                            throw new Exception("无法获取从站位置", ex);
                        })
                        .Request();
                    // A position that already holds a device is reclaimed: that device is deleted
                    // through the DataLink service before the new one is created, so adding onto
                    // an occupied position replaces the device there.
                    if (dataId != null && dataId.Length > 0) 
                    {
                        log.Debug("删除旧的从站设备");
                        ServerClient.CreateRequest("/DataLink/SlaveDevice/DeleteDevice", dataId)
                            .Success(delegate(object _) {
                                log.Debug("成功删除旧的从站设备");
                            })
                            .Error(delegate(Exception ex) {
                                throw new Exception("无法删除旧的从站设备", ex);
                            })
                            .Request();
                    }   
                }
            }
            // Default name from the position: "3" gives "Slave_03" and "12" gives "Slave_12".
            // PadLeft never truncates, so "123" gives "Slave_123". positionName must be non-null
            // here; only the given-PositionId path can leave it null, and then PadLeft throws
            // NullReferenceException.
            if (name == null || name.Length < 1) 
            {
                name = "Slave_" + positionName.PadLeft(2, '0');
            }
            
            // 3.显示从站消息
            msg = string.Format(msg, name);
            LoggerGUI.ShowMessage(msg);
            // Example: position "5" and DeviceTypeName "DT" give "A05_DT". It is used only as
            // ParentName for the module list in step 11.
            string ioxName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            // Example: position "5" gives "LOC(5)". It is stored on the device and passed to the
            // modules as ParentDescription.
            string description = "LOC(" + positionName + ")";
            
            // 4.添加从站设备
            log.Debug("调用数据库模块添加从站设备");
            // The device record copies the settings from slaveJToken as strings, and every new
            // device gets Status 1. The position is not stored in this record; step 8 links it.
            JToken deviceParam = new JObject();
            deviceParam["ParentId"] = parentId;
            deviceParam["Name"] = name;
            deviceParam["Category"] = "SlaveDevice";
            deviceParam["DeviceType"] = deviceType;
            deviceParam["DeviceTypeName"] = deviceTypeName;            
            deviceParam["Protocol"] = protocol;
            deviceParam["DelayTime"] = delayTime;
            deviceParam["ScanRate"] = scanRate;
            deviceParam["TCPTimeout"] = tcpTimeout;
            deviceParam["AddrType"] = addrType;
            deviceParam["IPAddress"] = ipAddress;
            deviceParam["Status"] = 1;
            deviceParam["Description"] = description;
            // The new record's id is captured here. A non-string result leaves deviceId null, and
            // the later steps then send null as their ParentId or DataId.
            ServerClient.CreateRequest("/Slave/AddDevice", deviceParam)
                .Success(delegate(object deviceIdObject) {
                    log.Debug("数据库模块成功添加从站设备");
                    deviceId = deviceIdObject as string;                    
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("数据库模块未能成功添加从站设备", ex);
                })
                .Request();
            
            // 5.添加IOC协议
            log.Debug("添加通道控制器协议");
            // The protocol record hangs under the new device and also names the controller as
            // GrandParentId.
            JToken protocolParam = new JObject();
            protocolParam["ParentId"] = deviceId;
            protocolParam["IOCType"] = deviceType;
            protocolParam["IOCTypeName"] = deviceTypeName;
            protocolParam["GrandParentId"] = parentId;
            ServerClient.CreateRequest("/IOCProtocol/AddProtocol", protocolParam)
                .Success(delegate(object _) {
                    log.Debug("成功添加通道控制器协议");                   
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法添加通道控制器协议", ex);
                })
                .Request();
            
            // 6.添加以太网协议
            log.Debug("添加网络配置列表");
            // ethArray is the same JArray object found in slaveJToken, so the padding entries
            // added by AddETHList also appear in the caller's JSON.
            JToken ethParam = new JObject();
            ethParam["ParentId"] = deviceId;
            AddETHList(ethParam, ethArray);

            // 7.添加串口协议
            log.Debug("添加串行端口配置列表");
            // The port map travels inside the request object, so AddCOMList can link each serial
            // entry to the controller port of the same PortType.
            JToken comParam = new JObject();
            comParam["ParentId"] = deviceId;
            comParam["COMList"] = comPortObject;
            AddCOMList(comParam, comArray);

            // 8.添加从站位置
            log.Debug("分配从站位置");
            // Ties the position resolved in step 2 to the new device id. DeleteDevice and
            // UpdateDevice later find the position again through this DataId.
            JToken allocPositionParam = new JObject();
            allocPositionParam["ResourceId"] = positionId;
            allocPositionParam["DataId"] = deviceId;
            ServerClient.CreateRequest("/Position/AllocResource", allocPositionParam)
                .Success(delegate(object _) {
                    log.Debug("成功分配从站位置");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法分配从站位置", ex);
                })
                .Request();
            
            // 9.添加从站扩展模块位置
            log.Debug("添加扩展模块位置列表");
            // Creates 15 IOModule position slots under the device, named "1" to "15" with
            // OrderNumber 0 to 14. This matches the 15 module memory groups that AllocMemory
            // creates in each area.
            int offset = 0;
            while (offset < 15) {
                log.Debug("添加扩展模块位置");
                JToken addPositionParam = new JObject();
                addPositionParam["ParentId"] = deviceId;
                addPositionParam["Name"] = (offset + 1).ToString();
                addPositionParam["Category"] = "IOModule";
                addPositionParam["OrderNumber"] = offset;
                addPositionParam["Description"] = "扩展模块位置";
                ServerClient.CreateRequest("/Position/AddResource", addPositionParam)
                    .Success(delegate(object _) {
                        log.Debug("成功添加扩展模块位置");
                    })
                    .Error(delegate(Exception ex) {
                        throw new Exception("无法添加扩展模块位置", ex);
                    })
                    .Request();
                offset++;
            }
            
            // 10.分配从站内存分组列表
            log.Debug("分配从站设备的内存分组");
            // Memory allocation needs the controller id to pick free pointers and the device id as
            // their new owner.
            JToken memoryParam = new JObject();
            memoryParam["ParentId"] = parentId;
            memoryParam["DeviceId"] = deviceId;
            AllocMemory(memoryParam);            
                   
            // 11.添加扩展模块列表
            if (moduleArray != null && moduleArray.Count > 0)
            {
                // Modules are added only for a non-empty array, and only after the module
                // positions and memory exist. ioxName and description label them with this device.
                log.Debug("添加扩展模块列表");
                JToken addModuleParam = new JObject();
                addModuleParam["ParentId"] = deviceId;
                addModuleParam["ParentName"] = ioxName;
                addModuleParam["ParentDescription"] = description;
                ChannelGroupService.AddModuleList(addModuleParam, moduleArray);
            }
            
            // 12.添加完成
            log.Debug("添加完成");
            // May be null, as noted at the add request.
            return deviceId;
        }

        // param needs Id and the edited values. Its ETHList and COMList entries must carry the ids
        // of existing records, and PositionName must be non-null, because it is padded below.
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改通道控制器从站设备...");
            string id = param.Value<string>("Id");
            string name = param.Value<string>("Name");
            string positionName = param.Value<string>("PositionName");
            string positionId = param.Value<string>("PositionId");
            string protocol = param.Value<string>("Protocol");            
            string delayTime = param.Value<string>("DelayTime");
            string scanRate = param.Value<string>("ScanRate");
            string tcpTimeout = param.Value<string>("TCPTimeout");
            string addrType = param.Value<string>("AddrType");
            JArray ethArray = param["ETHList"] as JArray;
            JArray comArray = param["COMList"] as JArray;
            
            // 1.修改从站设备
            log.Debug("调用数据库模块获取需要修改的从站设备");
            JToken slaveJToken = null;
            // The stored record is fetched and edited in place, so fields that are not set below
            // go back to the server as they were stored.
            ServerClient.CreateRequest("/Slave/GetDevice", id)
                .Success(delegate(object slaveObject) {
                    log.Debug("数据库模块成功获取需要修改的从站设备");
                    slaveJToken = slaveObject as JToken;
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取需要修改的从站设备", ex);
                })
                .Request();
            string parentId = slaveJToken.Value<string>("ParentId");
            // DeviceTypeName comes from the stored record, not from param, so it cannot be changed
            // here.
            string deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");
            // ioxName is only used if the position changes, while the description is always
            // written to the device. The description comes from PositionName and the move uses
            // PositionId, so the caller supplies both for the same position.
            string ioxName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            string description = "LOC(" + positionName + ")";
            log.Debug("调用数据库模块修改从站设备");
            // Assigning a null string writes a JSON null, so any of these keys missing from param
            // clears the stored value.
            slaveJToken["Name"] = name;
            slaveJToken["Protocol"] = protocol;
            slaveJToken["DelayTime"] = delayTime;
            slaveJToken["ScanRate"] = scanRate;
            slaveJToken["TCPTimeout"] = tcpTimeout;
            slaveJToken["AddrType"] = addrType;
            slaveJToken["Description"] = description;
            ServerClient.CreateRequest("/Slave/UpdateDevice", slaveJToken)
                .Success(delegate(object _) {
                    log.Debug("数据库模块成功修改从站设备");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("数据库模块未能成功修改从站设备", ex);
                })
                .Request();
            
            // 2.修改网络配置
            log.Debug("修改网络配置列表");
            // Only the IPAddress of each entry changes. Entries are matched by Id, and no entries
            // are added or removed.
            UpdateETHList(ethArray);

            // 3.修改串口配置
            log.Debug("修改串行端口配置列表");
            // Only the Timeout of each serial entry changes; the other port settings stay as
            // stored.
            UpdateCOMList(comArray);

            // 4.修改设备位置
            log.Debug("获取旧的从站设备位置");
            string oldPositionId = null;
            JToken oldPositionParam = new JObject();
            oldPositionParam["ParentId"] = parentId;
            oldPositionParam["Category"] = "Slave";
            oldPositionParam["DataId"] = id;
            // The current position is found through the device id that step 8 of AddDevice stored
            // as its DataId.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", oldPositionParam)
                .Success(delegate(object oldPositionObject) {
                    log.Debug("成功获取旧的从站设备位置");
                    JToken oldPositionJToken = oldPositionObject as JToken;
                    oldPositionId = oldPositionJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取旧的从站设备位置", ex);
                })
                .Request();
            
            // 5.修改从站设备库位
            if (oldPositionId != positionId) {
                // String != compares values, so an unchanged PositionId skips this block. A change
                // frees the old position before allocating the new one, then refreshes the modules
                // so they take the new ioxName and description. When the position stays the same,
                // the modules keep their old labels even though the device description was
                // rewritten above.
                log.Debug("释放旧的从站设备位置");
                ServerClient.CreateRequest("/Position/FreeResource", oldPositionId)
                    .Success(delegate(object _) {
                        log.Debug("成功释放旧的从站设备位置");
                    })
                    .Error(delegate(Exception ex) {
                        throw new Exception("无法释放旧的从站设备位置", ex);
                    })
                    .Request();
                
                log.Debug("分配从站设备位置");
                JToken newPositionParam = new JObject();
                newPositionParam["ResourceId"] = positionId;
                newPositionParam["DataId"] = id;
                ServerClient.CreateRequest("/Position/AllocResource", newPositionParam)
                    .Success(delegate(object _) {
                        log.Debug("成功分配从站设备位置");
                    })
                    .Error(delegate(Exception ex) {
                        throw new Exception("无法分配从站设备位置", ex);
                    })
                    .Request();
                
                log.Debug("刷新扩展模块列表");
                // The refresh gets the same three parent values that AddDevice gives to
                // AddModuleList.
                JToken flushModuleParam = new JObject();
                flushModuleParam["ParentId"] = id;
                flushModuleParam["ParentName"] = ioxName;
                flushModuleParam["ParentDescription"] = description;
                ChannelGroupService.FlushModuleList(flushModuleParam);
            }
            
            // 6.修改完成
            log.Debug("修改完成");
        }

        public void DeleteDevice(JToken param)
        {
            log.Debug("删除通道控制器从站设备...");
            string id = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            
            // 1.删除扩展模块列表
            log.Debug("删除扩展模块列表");
            // Modules are removed before their parent device's memory and position are released.
            ChannelGroupService.DeleteModuleList(id);
            
            // 2.删除输入内存分组列表
            // 2.1.获取从站的输入内存分组指针
            log.Debug("获取从站的输入内存分组指针");
            string iPointerId = null;
            JToken iPointerParam = new JObject();
            iPointerParam["ParentId"] = parentId;
            iPointerParam["StorageArea"] = "I";
            iPointerParam["PointerType"] = "Slave";
            iPointerParam["DataId"] = id;
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", iPointerParam)
                .Success(delegate(object iPointerObject) {
                    log.Debug("成功获取从站的输入内存分组指针");
                    JToken iPointerJToken = iPointerObject as JToken;
                    iPointerId = iPointerJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站的输入内存分组指针", ex);
                })
                .Request();
            
            // 2.2.获取从站的输入内存分组
            log.Debug("获取从站的输入内存分组");
            string iMBlockId = null;
            JToken iMBlockParam = new JObject();
            // The group is keyed by the pointer's Id, so this lookup must run while the pointer
            // still exists, before it is freed in 2.4.
            iMBlockParam["DataId"] = iPointerId;
            iMBlockParam["StorageArea"] = "I";
            iMBlockParam["Category"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", iMBlockParam)
                .Success(delegate(object iMBlockObject) {
                    log.Debug("成功获取从站的输入内存分组");
                    JToken iMBlockJToken = iMBlockObject as JToken;
                    iMBlockId = iMBlockJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站的输入内存分组", ex);
                })
                .Request();
            
            // 2.3.释放从站的输入内存分组
            log.Debug("清空从站的输入内存分组");
            // The group is cleared before its pointer is freed. This runs in reverse of
            // AllocMemory, where the pointer is fetched before its group.
            ServerClient.CreateRequest("/TMMM/ClearGroup", iMBlockId)
                .Success(delegate(object _) {
                    log.Debug("成功清空从站的输入内存分组");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法清空从站的输入内存分组");
                })
                .Request();
            
            // 2.4.释放从站的输入内存分组指针
            log.Debug("释放从站的输入内存分组指针");
            ServerClient.CreateRequest("/TMMM/FreePointer", iPointerId)
                .Success(delegate(object _) {
                    log.Debug("成功释放从站的输入内存分组指针");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法释放从站的输入内存分组指针", ex);
                })
                .Request();
            
            // 3.删除输出内存分组列表
            // 3.1.获取从站的输出内存分组指针
            log.Debug("获取从站的输出内存分组指针");
            // The output area repeats the same four steps with StorageArea "Q".
            string qPointerId = null;
            JToken qPointerParam = new JObject();
            qPointerParam["ParentId"] = parentId;
            qPointerParam["StorageArea"] = "Q";
            qPointerParam["PointerType"] = "Slave";
            qPointerParam["DataId"] = id;
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", qPointerParam)
                .Success(delegate(object qPointerObject) {
                    log.Debug("成功获取从站的输出内存分组指针");
                    JToken qPointerJToken = qPointerObject as JToken;
                    qPointerId = qPointerJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站的输出内存分组指针", ex);
                })
                .Request();
            
            // 3.2.获取从站的输出内存分组
            log.Debug("获取从站的输出内存分组");
            string qMBlockId = null;
            JToken qMBlockParam = new JObject();
            qMBlockParam["DataId"] = qPointerId;
            qMBlockParam["StorageArea"] = "Q";
            qMBlockParam["Category"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", qMBlockParam)
                .Success(delegate(object qMBlockObject) {
                    log.Debug("成功获取从站的输出内存分组");
                    JToken qMBlockJToken = qMBlockObject as JToken;
                    qMBlockId = qMBlockJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站的输出内存分组", ex);
                })
                .Request();
            
            // 3.3.释放从站的输出内存分组
            log.Debug("清空从站的输出内存分组");
            ServerClient.CreateRequest("/TMMM/ClearGroup", qMBlockId)
                .Success(delegate(object _) {
                    log.Debug("成功清空从站的输出内存分组");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法清空从站的输出内存分组");
                })
                .Request();
            
            // 3.4.释放从站的输出内存分组指针
            log.Debug("释放从站的输出内存分组指针");
            ServerClient.CreateRequest("/TMMM/FreePointer", qPointerId)
                .Success(delegate(object _) {
                    log.Debug("成功释放从站的输出内存分组指针");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法释放从站的输出内存分组指针", ex);
                })
                .Request();
            
            // 4.删除从站位置
            log.Debug("获取从站设备的位置");
            // The position is found through the DataId link made in step 8 of AddDevice and then
            // freed, so a later AddDevice can reuse it.
            string positionId = null;
            JToken positionParam = new JObject();
            positionParam["ParentId"] = parentId;
            positionParam["Category"] = "Slave";
            positionParam["DataId"] = id;
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParam)
                .Success(delegate(object positionObject) {
                    log.Debug("成功获取从站设备的位置");
                    JToken positionJToken = positionObject as JToken;
                    positionId = positionJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站设备的位置", ex);
                })
                .Request();
            log.Debug("释放从站设备位置");
            ServerClient.CreateRequest("/Position/FreeResource", positionId)
                .Success(delegate(object _) {
                    log.Debug("成功释放从站设备位置");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站设备的位置", ex);
                })
                .Request();
            
            // 5.删除从站设备
            log.Debug("调用数据库模块删除从站设备");
            // Deleted last, after every lookup that uses the device id as DataId has run.
            ServerClient.CreateRequest("/Slave/DeleteDevice", id)
                .Success(delegate(object _) {
                    log.Debug("数据库模块成功删除从站设备");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("数据库模块未能成功删除从站设备", ex);
                })
                .Request();
            
            // 6.删除完成
            log.Debug("删除完成");
        }
        
        // param carries the device id as ParentId. A null ethJArray throws NullReferenceException
        // at Count.
        private void AddETHList(JToken param, JArray ethJArray) 
        {
            log.Debug("添加通道控制器从站设备的网络配置列表...");
            // Pads a short list: with fewer than 4 entries, ip3 (Path "3", OrderNumber 2) and ip4
            // (Path "4", OrderNumber 3) are appended, enabled and with no address. Example: two
            // entries become four, but three entries become five, because both are added whatever
            // the list already holds.
            if (ethJArray.Count < 4) 
            {
                JToken ip3Param = new JObject();
                ip3Param["Name"] = "ip3";
                ip3Param["Path"] = "3";
                ip3Param["IPAddress"] = null;
                ip3Param["Enable"] = true;
                ip3Param["OrderNumber"] = 2;
                ethJArray.Add(ip3Param);
                JToken ip4Param = new JObject();
                ip4Param["Name"] = "ip4";
                ip4Param["Path"] = "4";
                ip4Param["IPAddress"] = null;
                ip4Param["Enable"] = true;
                ip4Param["OrderNumber"] = 3;
                ethJArray.Add(ip4Param);
            }            
            // Each entry, including any padding, is saved as its own network record under the
            // device, in list order.
            foreach (JToken ethJToken in ethJArray) {
                AddETH(param, ethJToken);
            }
            log.Debug("添加完成");
        }
        
        // Returns the id of the new network record, or null if the reply is not a string.
        private string AddETH(JToken param, JToken ethJToken)
        {
            log.Debug("添加通道控制器从站设备的网络配置...");
            string ethId = null;
            string parentId = param.Value<string>("ParentId");
            string name = ethJToken.Value<string>("Name");
            string path = ethJToken.Value<string>("Path");
            string ipAddress = ethJToken.Value<string>("IPAddress");
            // A missing Enable reads as false and a missing OrderNumber as 0, because Value<T>
            // gives the type's default for an absent key.
            bool enable = ethJToken.Value<bool>("Enable");
            int orderNumber = ethJToken.Value<int>("OrderNumber");
            // Default name from position in the list: OrderNumber 0 gives "ip1" and 2 gives "ip3",
            // which matches the names of the padding entries.
            if (name == null || name.Length < 1) {
                name = "ip" + (orderNumber + 1).ToString();
            }
            log.Debug("调用数据库模块添加网络配置");
            JToken ethParam = new JObject();
            ethParam["ParentId"] = parentId;
            ethParam["Name"] = name;
            ethParam["Path"] = path;
            ethParam["IPAddress"] = ipAddress;
            ethParam["Enable"] = enable;
            ethParam["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/ETHProtocol/AddProtocol", ethParam)
                .Success(delegate(object ethIdObject) {
                    log.Debug("数据库模块成功添加网络配置");
                    ethId = ethIdObject as string;                    
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("数据库模块无法添加添加网络配置", ex);
                })
                .Request();
            log.Debug("添加完成");
            return ethId;
        }

        // param carries ParentId (the device) and COMList, the PortType-to-port-Id object that
        // AddDevice built or received. A null comJArray throws NullReferenceException in foreach.
        private void AddCOMList(JToken param, JArray comJArray)
        {
            log.Debug("添加通道控制器从站设备的串行端口配置列表...");
            string parentId = param.Value<string>("ParentId");
            JToken comPortObject = param["COMList"];
            // Both shapes of the map read back as a plain string dictionary.
            Dictionary<string, string> comPortDict = comPortObject.ToObject<Dictionary<string, string>>();
            foreach (JToken comJToken in comJArray)
            {
                string portType = comJToken.Value<string>("PortType");
                string dataId = null;
                // A PortType with no controller port leaves dataId null, so the entry is saved
                // without a link. Example: the map {"RS485":"a"} gives "a" for an RS485 entry and
                // null for a CAN entry. A null PortType makes TryGetValue throw
                // ArgumentNullException.
                comPortDict.TryGetValue(portType, out dataId);
                JToken comParam = new JObject();
                comParam["ParentId"] = parentId;
                comParam["DataId"] = dataId;
                AddCOM(comParam, comJToken);
            }
            log.Debug("添加完成");
        }
        
        // Fills in the missing serial settings, then saves one serial record under the device,
        // linked to a controller port through DataId. Returns the new record's id, or null if the
        // reply is not a string.
        private string AddCOM(JToken param, JToken comJToken)
        {
            log.Debug("添加通道控制器从站设备的串行端口配置...");
            string portId = null;
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");
            string name = comJToken.Value<string>("Name");
            string portType = comJToken.Value<string>("PortType");
            string portTypeName = comJToken.Value<string>("PortTypeName");
            string path = comJToken.Value<string>("Path");
            string baudRate = comJToken.Value<string>("BaudRate");
            string dataBit = comJToken.Value<string>("DataBit");
            string checkBit = comJToken.Value<string>("CheckBit");
            string stopBit = comJToken.Value<string>("StopBit");
            string timeout = comJToken.Value<string>("Timeout");
            bool enable = comJToken.Value<bool>("Enable");
            int orderNumber = comJToken.Value<int>("OrderNumber");
            // Default name: OrderNumber 1 with PortTypeName "RS485" gives "COM1(RS485)". Unlike
            // AddETH, there is no +1 here, so OrderNumber 0 gives "COM0(...)".
            if (name == null || name.Length < 1) 
            {
                name = "COM" + orderNumber.ToString() + "(" + portTypeName + ")";
            }
            // A baud rate counts as missing when it is null, empty or "0". RS485 then gets 2000000
            // and CAN gets 1000000, while other port types keep the missing value. The comparisons
            // are case-sensitive, so "rs485" gets no default.
            if (baudRate == null || baudRate.Length < 1 || baudRate == "0") 
            {
                if (portType == "RS485")
                {
                    baudRate = "2000000";
                }
                else if (portType == "CAN")
                {
                    baudRate = "1000000";
                }
                
            }
            // RS485-only defaults: 8 data bits, "None" parity (which also replaces "N") and 1 stop
            // bit. CAN entries send these fields exactly as given.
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
            log.Debug("调用数据库模块添加从站串行端口协议");
            JToken comParam = new JObject();
            comParam["ParentId"] = parentId;
            comParam["DataId"] = dataId;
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
            ServerClient.CreateRequest("/SlaveCOMProtocol/AddProtocol", comParam)
                .Success(delegate(object portIdObject) {
                    log.Debug("数据库模块成功添加从站串行端口协议");
                    portId = portIdObject as string;                    
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("数据库模块未能成功添加从站串行端口协议");
                })
                .Request();
            log.Debug("添加完成");
            return portId;
        }
        
        private void AllocMemory(JToken param) 
        {
            string parentId = param.Value<string>("ParentId");
            string deviceId = param.Value<string>("DeviceId");            
            
            // 1.获取输入内存分组
            log.Debug("获取从站输入内存分组指针");
            string iPointerId = null;
            JToken iPointerParam = new JObject();
            iPointerParam["ParentId"] = parentId;
            iPointerParam["StorageArea"] = "I";
            iPointerParam["PointerType"] = "Slave";
            // The group that belongs to a pointer is found with the pointer's Id as its DataId, so
            // the pointer lookup has to come first.
            ServerClient.CreateRequest("/TMMM/GetFreePointer", iPointerParam)
                .Success(delegate(object iPointerObject) {
                    log.Debug("成功获取从站输入内存分组指针");
                    JToken iPointerJToken = iPointerObject as JToken;
                    iPointerId = iPointerJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站输入内存分组指针", ex);
                })
                .Request();
            log.Debug("获取从站输入内存分组");
            string iMBlockId = null;
            JToken iMBlockParam = new JObject();
            iMBlockParam["DataId"] = iPointerId;
            iMBlockParam["StorageArea"] = "I";
            iMBlockParam["Category"] = "Slave";            
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", iMBlockParam)
                .Success(delegate(object iMBlockObject) {
                    log.Debug("成功获取从站输入内存分组");
                    JToken iMBlockJToken = iMBlockObject as JToken;
                    iMBlockId = iMBlockJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站输入内存分组", ex);
                })
                .Request();
            
            // 2.获取输出内存分组
            log.Debug("获取从站输出内存分组指针");
            string qPointerId = null;
            JToken qPointerParam = new JObject();
            qPointerParam["ParentId"] = parentId;
            qPointerParam["StorageArea"] = "Q";
            qPointerParam["PointerType"] = "Slave";
            ServerClient.CreateRequest("/TMMM/GetFreePointer", qPointerParam)
                .Success(delegate(object qPointerObject) {
                    log.Debug("成功获取从站输出内存分组指针");
                    JToken qPointerJToken = qPointerObject as JToken;
                    qPointerId = qPointerJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站输出内存分组指针", ex);
                })
                .Request();
            log.Debug("获取从站输出内存分组");
            string qMBlockId = null;
            JToken qMBlockParam = new JObject();
            qMBlockParam["DataId"] = qPointerId;
            qMBlockParam["StorageArea"] = "Q";
            qMBlockParam["Category"] = "Slave";            
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", qMBlockParam)
                .Success(delegate(object qMBlockObject) {
                    log.Debug("成功获取从站输出内存分组");
                    JToken qMBlockJToken = qMBlockObject as JToken;
                    qMBlockId = qMBlockJToken.Value<string>("Id");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法获取从站输出内存分组", ex);
                })
                .Request();
            
            // 3.分配输入内存分组指针
            log.Debug("分配从站输入内存分组指针");
            JToken iAllocParam = new JObject();
            iAllocParam["PointerId"] = iPointerId;
            iAllocParam["DataId"] = deviceId;
            // After this assignment, DeleteDevice can find the pointer through GetPointerByDataId
            // using the device id.
            ServerClient.CreateRequest("/TMMM/AllocPointer", iAllocParam)
                .Success(delegate(object _) {
                    log.Debug("成功分配从站输入内存分组指针");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法分配从站输入内存分组指针", ex);
                })
                .Request();
            log.Debug("添加扩展模块输入内存分组指针列表");
            // Runs 15 times with OrderNumber 0 to 14. iModulePointerId is declared inside the
            // loop, so each Success callback writes the current pass's variable, and the group
            // appended next uses that new pointer as its DataId. In total this gives 15 × 136 =
            // 2040 of size per area under the slave group.
            int i = 0;
            while (i < 15) 
            {
                log.Debug("添加扩展模块输入内存分组指针");
                string iModulePointerId = null;    
                JToken iModuleParam = new JObject();
                iModuleParam["ParentId"] = deviceId;
                iModuleParam["StorageArea"] = "I";
                iModuleParam["PointerType"] = "IOModule";
                iModuleParam["OrderNumber"] = i;
                iModuleParam["Description"] = "扩展模块输入内存分组";
                ServerClient.CreateRequest("/TMMM/AddPointer", iModuleParam)
                    .Success(delegate(object iModulePointerIdObject) {
                        log.Debug("成功添加扩展模块输入内存分组指针");
                        iModulePointerId = iModulePointerIdObject as string;
                    })
                    .Error(delegate(Exception ex) {
                        throw new Exception("无法添加扩展模块输入内存分组指针", ex);
                    })
                    .Request();
                log.Debug("添加扩展模块输入内存分组");        
                JToken appendIParam = new JObject();
                appendIParam["ParentId"] = iMBlockId;
                appendIParam["DataId"] = iModulePointerId;
                appendIParam["StorageArea"] = "I";
                appendIParam["Category"] = "IOModule";
                // Every module group in both areas gets the same Size, 136.
                appendIParam["Size"] = 136;
                appendIParam["Description"] = "扩展模块输入内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendIParam)
                    .Success(delegate(object _) {
                        log.Debug("成功添加扩展模块输入内存分组");
                    })
                    .Error(delegate(Exception ex) {
                        throw new Exception("无法添加扩展模块输入内存分组");
                    })
                    .Request();
                i++;
            }
            
            // 4.分配输出内存分组
            log.Debug("分配从站输出内存分组指针");
            // The output side repeats steps 3 and its loop with the Q pointer and Q group found
            // above.
            JToken qAllocParam = new JObject();
            qAllocParam["PointerId"] = qPointerId;
            qAllocParam["DataId"] = deviceId;
            ServerClient.CreateRequest("/TMMM/AllocPointer", qAllocParam)
                .Success(delegate(object _) {
                    log.Debug("成功分配从站输出内存分组指针");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("无法分配从站输出内存分组指针", ex);
                })
                .Request();
            log.Debug("添加扩展模块输出内存分组指针列表");
            int k = 0;
            // Same 15 passes as the input loop, with OrderNumber 0 to 14 and one Q pointer and
            // group per pass.
            while (k < 15)
            {
                log.Debug("添加扩展模块输出内存分组指针");
                string qModulePointerId = null;
                JToken qModuleParam = new JObject();
                qModuleParam["ParentId"] = deviceId;
                qModuleParam["StorageArea"] = "Q";
                qModuleParam["PointerType"] = "IOModule";
                qModuleParam["OrderNumber"] = k;
                qModuleParam["Description"] = "扩展模块输出内存分组";
                ServerClient.CreateRequest("/TMMM/AddPointer", qModuleParam)
                    .Success(delegate(object qModulePointerIdObject) {
                        log.Debug("成功添加扩展模块输出内存分组指针");
                        qModulePointerId = qModulePointerIdObject as string;
                    })
                    .Error(delegate(Exception ex) {
                        throw new Exception("无法添加扩展模块输出内存分组指针", ex);
                    })
                    .Request();
                log.Debug("添加扩展模块输出内存分组");     
                JToken appendQParam = new JObject();
                appendQParam["ParentId"] = qMBlockId;
                appendQParam["DataId"] = qModulePointerId;
                appendQParam["StorageArea"] = "Q";
                appendQParam["Category"] = "IOModule";
                appendQParam["Size"] = 136;
                appendQParam["Description"] = "扩展模块输出内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendQParam)
                    .Success(delegate(object _) {
                        log.Debug("成功添加扩展模块输出内存分组");
                    })
                    .Error(delegate(Exception ex) {
                        throw new Exception("无法添加扩展模块输出内存分组");
                    })
                    .Request();
                k++;
            }
        }
        
        // A null array throws NullReferenceException. Each entry is sent as its own request, in
        // list order.
        public void UpdateETHList(JArray ethJArray) 
        {
            log.Debug("修改通道控制器从站设备的网络配置列表...");
            foreach (JToken ethJToken in ethJArray)
            {
                UpdateETH(ethJToken);
            }
            log.Debug("修改完成");
        }
        
        // Sends only the entry's Id (as ProtocolId) and its IPAddress. Name, Path, Enable and
        // OrderNumber in the entry are ignored.
        public void UpdateETH(JToken ethJToken) 
        {
            log.Debug("修改通道控制器从站设备的网络配置...");
            string ethId = ethJToken.Value<string>("Id");
            string ipAddress = ethJToken.Value<string>("IPAddress");
            log.Debug("调用数据库模块修改网络配置");
            JToken ethParam = new JObject();
            ethParam["ProtocolId"] = ethId;
            ethParam["IPAddress"] = ipAddress;            
            ServerClient.CreateRequest("/ETHProtocol/UpdateIPAddress", ethParam)
                .Success(delegate(object _) {
                    log.Debug("数据库模块成功修改网络配置");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("数据库模块未能成功修改网络配置", ex);
                })
                .Request();
            log.Debug("修改完成");
        }
        
        // A null array throws NullReferenceException. Each entry is sent as its own request, in
        // list order.
        public void UpdateCOMList(JArray comJArray) 
        {
            log.Debug("修改通道控制器从站设备的串行端口配置列表...");
            foreach (JToken comJToken in comJArray) 
            {
                UpdateCOM(comJToken);
            }
            log.Debug("修改完成");
        }
        
        // Sends only the entry's Id (as ProtocolId) and its Timeout. Baud rate and the other port
        // settings in the entry are ignored.
        public void UpdateCOM(JToken comJToken) 
        {
            log.Debug("修改通道控制器从站设备的串行端口配置");
            string portId = comJToken.Value<string>("Id");
            string timeout = comJToken.Value<string>("Timeout");
            log.Debug("调用数据库模块修改串行端口配置");
            JToken comParam = new JObject();
            comParam["ProtocolId"] = portId;
            comParam["Timeout"] = timeout;
            ServerClient.CreateRequest("/SlaveCOMProtocol/UpdateTimeout", comParam)
                .Success(delegate(object _) {
                    log.Debug("数据库模块成功修改串行端口配置");
                })
                .Error(delegate(Exception ex) {
                    throw new Exception("数据库模块未能成功修改串行端口配置", ex);
                })
                .Request();
            log.Debug("修改完成");
        }
    }
}
