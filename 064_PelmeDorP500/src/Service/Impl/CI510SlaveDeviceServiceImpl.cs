/*
 * Manages CI510 slave device records by sending request/response calls through the event server
 * client and handing expansion-module hub work to the DataLink services. AddDevice resolves a
 * serial port and a slave position, creates the device record, allocates the position to the new
 * device id and then creates its hub. UpdateDevice rewrites a stored record and moves it to
 * another position when the id differs. DeleteDevice removes the hubs, frees the position and
 * deletes the record, while AddIO adds the first LOC entry of a named custom CI. Each step reads
 * locals filled by a Success callback right after Request() returns, so later steps depend on
 * earlier ones having set them.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Lists the service name and the interface type this implementation is published under.
    /// </summary>
    [AppService(Names = new string[] { "CI510SlaveDeviceService" }, Types = new Type[] { typeof(ICI510SlaveDeviceService) })]
    public class CI510SlaveDeviceServiceImpl: ICI510SlaveDeviceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // None of the public resource fields is assigned in this class, yet every method
        // dereferences them, so they must be set from outside before any call.
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkLOCHubService")]
        public IDataLinkLOCHubService LOCHubService;

        [AppResource("DataLinkLOCHubRefreshService")]
        public IDataLinkLOCHubRefreshService LOCHubRefreshService;

        [AppResource("DataLinkLOCAService")]
        public IDataLinkLOCAService LOCAService;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUI LoggerGUI;

        // param supplies only ParentId and slaveJToken supplies every device setting plus an
        // optional LOCList. The returned id comes from the /Slave/AddDevice reply and is reused as
        // the position DataId and as the hub ParentId.
        public string AddDevice(JToken param, JToken slaveJToken)
        {
            // Holds a translated message template that is filled with the final device name
            // further down and shown on the GUI.
            string status2String = LanguageHelper.Translate("${P500.Component.Slave.AddCI510DeviceItem}");

            log.Debug("添加通道控制器从站设备...");

            string deviceId = null;
            string parentId = param.Value<string>("ParentId");
            string name = slaveJToken.Value<string>("Name");
            string deviceType = slaveJToken.Value<string>("DeviceType");
            string deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");
            string positionName = slaveJToken.Value<string>("PositionName");
            string positionId = slaveJToken.Value<string>("PositionId");
            string protocol = slaveJToken.Value<string>("Protocol");
            string tcpInterval = slaveJToken.Value<string>("TCPInterval");
            string tcpTimeout = slaveJToken.Value<string>("TCPTimeout");
            string ipAddress = slaveJToken.Value<string>("IPAddress");
            string ipAddress2 = slaveJToken.Value<string>("IPAddress2");
            string tcpPort = slaveJToken.Value<string>("TCPPort");
            string comPortId = slaveJToken.Value<string>("COMPortId");
            string path = slaveJToken.Value<string>("Path");
            string rtuInterval = slaveJToken.Value<string>("RTUInterval");
            string rtuTimeout = slaveJToken.Value<string>("RTUTimeout");
            string baudRate = slaveJToken.Value<string>("BaudRate");
            string dataBit = slaveJToken.Value<string>("DataBit");
            string checkBit = slaveJToken.Value<string>("CheckBit");
            string stopBit = slaveJToken.Value<string>("StopBit");

            //获取串口端口
            if (string.IsNullOrEmpty(comPortId) && !string.IsNullOrEmpty(parentId))
            {
                // A port is looked up by Path only when no COMPortId was given and a parent
                // exists. A failed lookup is only logged, so the device is then added with the
                // COMPortId it arrived with.
                JToken param1 = new JObject();
                param1["ParentId"] = parentId;
                param1["Path"] = path;
                JToken portJToken = null;

                log.Debug("调用数据库模块获取串行端口");

                ServerClient.CreateRequest("/View/CI510/COM/GetPortByPath", param1)
                    .Success((object portObject) =>
                    {
                        log.Debug("数据库模块成功获取串行端口");

                        portJToken = portObject as JToken;

                    }).Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取串行端口");

                    }).Request();

                // portJToken stays null unless the Success handler set it, and in that case
                // comPortId is left unchanged.
                if (portJToken != null)
                {
                    comPortId = portJToken.Value<string>("Id");
                }
            }

            //获取扩展模块列表
            JArray LOCList = slaveJToken["LOCList"] as JArray;

            // A position is resolved only when no PositionId was supplied. A supplied PositionId
            // is used as is, so the caller must then also supply PositionName, because it is
            // padded below and PadLeft needs a non-null string.
            if (positionId == null || positionId.Length < 1)
            {
                log.Debug("获取从站位置");

                //获取从站位置
                if (positionName == null || positionName.Length < 1 || positionName == "0")
                {
                    //自动分配从站位置
                    JToken param1 = new JObject();
                    param1["ParentId"] = parentId;
                    param1["Category"] = "Slave";

                    // An empty name or the name "0" means no particular slot was requested, so the
                    // server is asked for a free Slave resource under the parent, and both its Id
                    // and Name replace the local values.
                    ServerClient.CreateRequest("/Position/GetFreeResource", param1)
                        .Success((object positionObject) =>
                        {
                            log.Debug("成功获取从站位置");

                            JToken jtoken = positionObject as JToken;
                            positionId = jtoken.Value<string>("Id");
                            positionName = jtoken.Value<string>("Name");

                        }).Error((Exception ex) =>
                        {
                            // Unlike the port lookup, a failure here is turned into a thrown
                            // exception that wraps the original error instead of being only
                            // logged.
                            throw new Exception("无法获取从站位置", ex);

                        }).Request();
                }
                else
                {
                    //查询从站位置
                    string dataId = null;

                    JToken param1 = new JObject();
                    param1["ParentId"] = parentId;
                    param1["Category"] = "Slave";
                    param1["Name"] = positionName;

                    // Looks up the named Slave position under the parent. Besides its Id and Name,
                    // the reply's DataId tells which device currently occupies that slot.
                    ServerClient.CreateRequest("/Position/GetResourceByKey", param1)
                        .Success((object positionObject) =>
                        {
                            log.Debug("成功获取从站位置");

                            JToken jtoken = positionObject as JToken;
                            positionId = jtoken.Value<string>("Id");
                            positionName = jtoken.Value<string>("Name");
                            dataId = jtoken.Value<string>("DataId");

                        }).Error((Exception ex) =>
                        {
                            throw new Exception("无法获取从站位置", ex);

                        }).Request();

                    // If the requested slot is already occupied, the occupying device is deleted
                    // first so the slot can be given to the new device.
                    if (!string.IsNullOrEmpty(dataId))
                    {
                        log.Debug("删除旧的从站设备");

                        //删除从站设备
                        ServerClient.CreateRequest("/DataLink/SlaveDevice/DeleteDevice", dataId)
                            .Success((object _) =>
                            {
                                log.Debug("成功删除旧的从站设备");

                            }).Error((Exception ex) =>
                            {
                                throw new Exception("无法删除旧的从站设备", ex);

                            }).Request();
                    }
                }
            }

            // With no name given, one is built from the position, for example position "3" becomes
            // "Slave_03" and "12" stays "Slave_12".
            if (name == null || name.Length < 1)
            {
                name = "Slave_" + positionName.PadLeft(2, '0');
            }

            // The template is formatted only after the default name has been chosen, so the GUI
            // message shows the final name.
            status2String = string.Format(status2String, name);
            LoggerGUI.ShowMessage(status2String);

            string deviceKey = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            // The description records the unpadded position, for example "LOC(3)".
            string description = "LOC(" + positionName + ")";

            log.Debug("调用数据库模块添加从站设备");

            JToken param2 = new JObject();
            param2["ParentId"] = parentId;
            param2["Name"] = name;
            param2["Category"] = "SlaveDevice";
            param2["DeviceType"] = deviceType;
            param2["DeviceTypeName"] = deviceTypeName;
            param2["Protocol"] = protocol;
            param2["TCPInterval"] = tcpInterval;
            param2["TCPTimeout"] = tcpTimeout;
            param2["IPAddress"] = ipAddress;
            param2["IPAddress2"] = ipAddress2;
            param2["TCPPort"] = tcpPort;
            param2["COMPortId"] = comPortId;
            param2["RTUInterval"] = rtuInterval;
            param2["RTUTimeout"] = rtuTimeout;
            param2["BaudRate"] = baudRate;
            param2["DataBit"] = dataBit;
            param2["CheckBit"] = checkBit;
            param2["StopBit"] = stopBit;
            // Every device created here starts with Status set to 1.
            param2["Status"] = 1;
            param2["Description"] = description;

            // deviceId is set only if the reply is a string; otherwise it stays null and that null
            // is passed to the allocation and hub steps.
            ServerClient.CreateRequest("/Slave/AddDevice", param2)
                .Success((object deviceIdObject) =>
                {
                    log.Debug("数据库模块成功添加从站设备");

                    deviceId = deviceIdObject as string;

                }).Error((Exception ex) =>
                {
                    throw new Exception("数据库模块未能成功添加从站设备", ex);

                }).Request();

            log.Debug("分配从站位置");

            // The allocation needs the id just returned, so it must follow the add call; it binds
            // the resolved position to the new device.
            JToken param3 = new JObject();
            param3["ResourceId"] = positionId;
            param3["DataId"] = deviceId;

            ServerClient.CreateRequest("/Position/AllocResource", param3)
                .Success((object _) =>
                {
                    log.Debug("成功分配从站位置");

                }).Error((Exception ex) =>
                {
                    throw new Exception("无法分配从站位置", ex);

                }).Request();

            // The hub hangs under the new device and is named from the padded position, for
            // example position "7" gives "A07".
            JToken param4 = new JObject();
            param4["ParentId"] = deviceId;
            param4["Name"] = "A" + positionName.PadLeft(2, '0');
            param4["Description"] = "CI510";

            // The LOC list is forwarded only when it is non-empty and its first entry carries a
            // ModuleList array. In every other case the hub is created with no LOC list.
            if (LOCList != null && LOCList.Count > 0)
            {
                JArray moduleList = LOCList[0]["ModuleList"] as JArray;

                if (moduleList != null && LOCList.Count > 0)
                {
                    LOCHubService.AddHub(param4, LOCList);
                }
                else
                {
                    LOCHubService.AddHub(param4, null);
                }
            }
            else
            {
                LOCHubService.AddHub(param4, null);
            }

            log.Debug("添加完成");

            return deviceId;
        }

        // Fetches the custom CI named by CustomCIName and adds its first LOC entry under ParentId.
        // A failed fetch is only logged, and the method then adds nothing.
        public void AddIO(JToken param)
        {
            log.Debug("添加添加CI510从站IO");

            string customCIName = param.Value<string>("CustomCIName");
            string deviceId = param.Value<string>("DeviceId");
            string parentId = param.Value<string>("ParentId");

            JToken customCiJToken = null;

            log.Debug("调用硬件模块获取CI");

            ServerClient.CreateRequest("/Hardware/CI/Custom/GetCI", customCIName)
                .Success((object ciJtoken) =>
                {
                    log.Debug("异步任务模块成功获取CI");

                    customCiJToken = ciJtoken as JToken;

                }).Error((Exception ex) =>
                {
                    log.Error(ex, "异步任务模块未能成功获取CI");

                }).Request();


            // Only LOCList[0] is added; any further entries in the list are ignored.
            if (customCiJToken != null)
            {
                JArray LOCList = customCiJToken["LOCList"] as JArray;

                if (LOCList != null && LOCList.Count > 0)
                {
                    JToken param1 = new JObject();
                    param1["ParentId"] = parentId;

                    JArray moduleList = LOCList[0]["ModuleList"] as JArray;

                    LOCAService.AddLOC(param1, LOCList[0]);
                }
            }

            log.Debug("添加完成");
        }

        // Reads the new settings from param, overwrites them on the stored record, saves it, and
        // moves the device to PositionId if its current position differs. PositionName must be
        // non-null because it is padded for the description and the hub name.
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改通道控制器从站设备...");

            string deviceId = param.Value<string>("Id");
            string name = param.Value<string>("Name");
            string positionName = param.Value<string>("PositionName");
            string positionId = param.Value<string>("PositionId");
            string protocol = param.Value<string>("Protocol");
            string tcpInterval = param.Value<string>("TCPInterval");
            string tcpTimeout = param.Value<string>("TCPTimeout");
            string tcpPort = param.Value<string>("TCPPort");
            string ipAddress = param.Value<string>("IPAddress");
            string ipAddress2 = param.Value<string>("IPAddress2");
            string comPortId = param.Value<string>("COMPortId");
            string rtuInterval = param.Value<string>("RTUInterval");
            string rtuTimeout = param.Value<string>("RTUTimeout");
            string baudRate = param.Value<string>("BaudRate");
            string dataBit = param.Value<string>("DataBit");
            string checkBit = param.Value<string>("CheckBit");
            string stopBit = param.Value<string>("StopBit");

            log.Debug("调用数据库模块获取需要修改的从站设备");

            JToken slaveJToken = null;

            ServerClient.CreateRequest("/Slave/GetDevice", deviceId)
                .Success((object slaveObject) =>
                {
                    log.Debug("数据库模块成功获取需要修改的从站设备");

                    slaveJToken = slaveObject as JToken;

                }).Error((Exception ex) =>
                {
                    throw new Exception("无法获取需要修改的从站设备", ex);

                }).Request();

            // ParentId and DeviceTypeName come from the stored record rather than from param, so
            // neither value can be changed through this method.
            string parentId = slaveJToken.Value<string>("ParentId");
            string deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");
            string deviceKey = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            string description = "LOC(" + positionName + ")";

            log.Debug("调用数据库模块修改从站设备");

            // Only the connection settings, the name and the description are overwritten.
            // ParentId, DeviceType and Status keep the values the record already had.
            slaveJToken["Name"] = name;
            slaveJToken["Protocol"] = protocol;
            slaveJToken["TCPInterval"] = tcpInterval;
            slaveJToken["TCPTimeout"] = tcpTimeout;
            slaveJToken["IPAddress"] = ipAddress;
            slaveJToken["IPAddress2"] = ipAddress2;
            slaveJToken["TCPPort"] = tcpPort;
            slaveJToken["COMPortId"] = comPortId;
            slaveJToken["RTUInterval"] = rtuInterval;
            slaveJToken["RTUTimeout"] = rtuTimeout;
            slaveJToken["BaudRate"] = baudRate;
            slaveJToken["DataBit"] = dataBit;
            slaveJToken["CheckBit"] = checkBit;
            slaveJToken["StopBit"] = stopBit;
            slaveJToken["Description"] = description;

            ServerClient.CreateRequest("/Slave/UpdateDevice", slaveJToken)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功修改从站设备");

                }).Error((Exception ex) =>
                {
                    throw new Exception("数据库模块未能成功修改从站设备", ex);

                }).Request();

            log.Debug("获取旧的从站设备位置");

            // The current position is found by the device id among the Slave resources of the
            // stored parent.
            string oldPositionId = null;
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["Category"] = "Slave";
            param1["DataId"] = deviceId;

            ServerClient.CreateRequest("/Position/GetResourceByDataId", param1)
                .Success((object oldPositionObject) =>
                {
                    log.Debug("成功获取旧的从站设备位置");

                    JToken jtoken = oldPositionObject as JToken;
                    oldPositionId = jtoken.Value<string>("Id");

                }).Error((Exception ex) =>
                {
                    throw new Exception("无法获取旧的从站设备位置", ex);

                }).Request();

            // String != compares values, so when the ids match no position or hub change is made;
            // only the record update above takes effect.
            if (oldPositionId != positionId)
            {
                log.Debug("释放旧的从站设备位置");

                // The old slot is freed before the new one is allocated, so the device never holds
                // two positions at once through this path.
                ServerClient.CreateRequest("/Position/FreeResource", oldPositionId)
                    .Success((object _) =>
                    {
                        log.Debug("成功释放旧的从站设备位置");

                    }).Error((Exception ex) =>
                    {
                        throw new Exception("无法释放旧的从站设备位置", ex);

                    }).Request();

                log.Debug("分配从站设备位置");

                JToken param2 = new JObject();
                param2["ResourceId"] = positionId;
                param2["DataId"] = deviceId;

                ServerClient.CreateRequest("/Position/AllocResource", param2)
                    .Success((object _) =>
                    {
                        log.Debug("成功分配从站设备位置");

                    }).Error((Exception ex) =>
                    {
                        throw new Exception("无法分配从站设备位置", ex);

                    }).Request();

                log.Debug("刷新从站模块列表");

                // The hub is refreshed with a name built from the new position, for example "4"
                // gives "A04", matching the naming that AddDevice uses.
                JToken param3 = new JObject();
                param3["ParentId"] = deviceId;
                param3["Name"] = "A" + positionName.PadLeft(2, '0');
                param3["Description"] = "CI510";
                LOCHubRefreshService.UpdateHubByParentId(param3);
            }

            log.Debug("修改完成");
        }

        // Removes a device in three steps: its hubs, then its position, then its record. Each
        // failing server call throws a wrapping exception, which stops the steps that follow it.
        public void DeleteDevice(JToken param)
        {
            log.Debug("删除通道控制器从站设备...");

            string deviceId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");

            log.Debug("删除扩展模块列表");

            // The hubs are removed by the device id, which is the ParentId that AddDevice gave
            // them.
            LOCHubService.DeleteHubByParentId(deviceId);

            log.Debug("获取从站设备的位置");

            string positionId = null;
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["Category"] = "Slave";
            param1["DataId"] = deviceId;

            // The position is found by the device id under ParentId, so ParentId must be the same
            // parent the device was added under.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param1)
                .Success((object positionObject) =>
                {
                    log.Debug("成功获取从站设备的位置");

                    JToken jtoken = positionObject as JToken;
                    positionId = jtoken.Value<string>("Id");

                }).Error((Exception ex) =>
                {
                    throw new Exception("无法获取从站设备的位置", ex);

                }).Request();

            log.Debug("释放从站设备位置");

            // positionId is whatever the lookup's Success handler set; it stays null if the lookup
            // reply was not a JToken-bearing object.
            ServerClient.CreateRequest("/Position/FreeResource", positionId)
                .Success((object _) =>
                {
                    log.Debug("成功释放从站设备位置");

                }).Error((Exception ex) =>
                {
                    throw new Exception("无法释放从站设备位置", ex);

                }).Request();

            log.Debug("调用数据库模块删除从站设备");

            // The record is deleted last, after its hubs and position have been released.
            ServerClient.CreateRequest("/Slave/DeleteDevice", deviceId)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除从站设备");

                }).Error((Exception ex) =>
                {
                    throw new Exception("数据库模块未能成功删除从站设备", ex);

                }).Request();

            log.Debug("删除完成");
        }
    }
}
