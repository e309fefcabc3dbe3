/*
 * Creates, edits and removes ModBus slave devices by chaining event server requests with calls to
 * the ModBus property, storage-area and variable services. Adding settles a position first, either
 * auto-allocated or looked up by name with any occupant deleted, then stores the slave record,
 * whose returned id ties together its properties, position allocation, storage areas, CALVOMEX
 * global variable group and presentation variables. Updating rewrites the record and, only when
 * the position id changes, moves the allocation and renames the group and variable parents.
 * Deleting removes the group, frees the position, then deletes properties and finally the record.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;
using PelmeDor.Common.Service;
using PelmeDor.P500.Slave.ModBus.Service;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "ModBusSlaveDeviceService" }, Types = new[] { typeof(IModBusSlaveDeviceService) })]
    public class ModBusSlaveDeviceServiceImpl : IModBusSlaveDeviceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 界面变量服务
        /// </summary>
        [AppResource("PresentationModBusSlaveVariableService")]
        public IPresentationVariableService PresentationVariableService;

        /// <summary>
        /// MODBUS从站属性服务
        /// </summary>
        [AppResource("DataLinkModBusPropertyService")]
        public IDataLinkModBusPropertyService DataLinkPropertyService;

        /// <summary>
        /// MODBUS存储区域服务
        /// </summary>
        [AppResource("DataLinkModBusStorageAreaService")]
        public IDataLinkModBusStorageAreaService DataLinkAreaService;

        /// <summary>
        /// MODBUS变量服务
        /// </summary>
        [AppResource("DataLinkModBusVariableService")]
        public IDataLinkModBusVariableService DataLinkVariableService;

        /// <summary>
        /// MODBUS设备帮助类
        /// </summary>
        [AppResource("ModBusDeviceHelper")]
        public IModBusDeviceHelper DeviceHelper;

        /// <summary>
        /// 语言帮助类
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 日志器
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;

        // Returns the id the database module assigns in /Slave/AddDevice; every later step uses it
        // as ParentId or DataId, so the record must be stored before properties, position, areas
        // and group are added.
        public string AddDevice(JToken param, JToken slaveJToken)
        {
            // Fetched before the name is known; the translated text is later used as a format
            // string with the device name as its first argument.
            string addingModBusSlaveDeviceItemText = LanguageHelper.Translate("${P500.Component.Slave.AddModBusSlaveDeviceItem}");

            log.Debug("添加MODBUS从站设备...");
            string deviceId = null;

            // 获取参数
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
            // GroupList is optional; a missing or non-array value gives null and the variable step
            // at the end is skipped.
            JArray groupJArray = slaveJToken["GroupList"] as JArray;

            // 如果位置Id为空
            if (positionId == null || positionId.Length < 1)
            {
                // Runs only when the caller gave no PositionId; a given PositionId is used as is,
                // and positionName is then taken straight from the input.
                log.Debug("获取从站位置");
                // 如果位置名字为空或为"0"
                if (positionName == null || positionName.Length < 1 || positionName == "0")
                {
                    // 则说明需要自动分配位置
                    JToken reqObject = new JObject();
                    // With no usable name (null, empty or "0"), the parent's Slave category is
                    // asked for a free position, whose Id and Name replace both local values.
                    reqObject["ParentId"] = parentId;
                    reqObject["Category"] = "Slave";

                    ServerClient.CreateRequest("/Position/GetFreeResource", reqObject)
                        .Success(positionObject =>
                        {
                            log.Debug("成功获取从站位置");

                            JToken positionJToken = positionObject as JToken;
                            // These assignments reach the outer locals through the closure; the
                            // steps below read them after Request returns.
                            positionId = positionJToken.Value<string>("Id");
                            positionName = positionJToken.Value<string>("Name");
                        })
                        .Error(ex =>
                        {
                            throw new Exception("无法获取从站位置", ex);
                        })
                        .Request();
                }
                // 否则用户指定了位置
                else
                {
                    // 此时应判断该位置是否已被其他从站占用
                    // 如果位置已被占用，则先删除占用该位置的从站设备，并释放该位置
                    string dataId = null;

                    // A named position is looked up by ParentId, Slave category and Name; its
                    // DataId, when non-empty, identifies the device already placed there.
                    JToken reqObject = new JObject();
                    reqObject["ParentId"] = parentId;
                    reqObject["Category"] = "Slave";
                    reqObject["Name"] = positionName;

                    ServerClient.CreateRequest("/Position/GetResourceByKey", reqObject)
                        .Success(positionObject =>
                        {
                            log.Debug("成功获取从站位置");

                            JToken positionJToken = positionObject as JToken;
                            positionId = positionJToken.Value<string>("Id");
                            positionName = positionJToken.Value<string>("Name");
                            dataId = positionJToken.Value<string>("DataId");
                        })
                        .Error(ex =>
                        {
                            throw new Exception("无法获取从站位置", ex);
                        })
                        .Request();

                    // 如果被占用
                    if (dataId != null && dataId.Length > 0)
                    {
                        log.Debug("删除旧的从站设备");
                        // The occupant is removed through the /DataLink/SlaveDevice/DeleteDevice
                        // route using its DataId, before this device claims the position.
                        ServerClient.CreateRequest("/DataLink/SlaveDevice/DeleteDevice", dataId)
                                .Success(_ =>
                                {
                                    log.Debug("成功删除旧的从站设备");
                                })
                                .Error(ex =>
                                {
                                    throw new Exception("无法删除旧的从站设备", ex);
                                })
                                .Request();
                    }
                }
            }

            // 如果名字为空
            if (name == null || name.Length < 1)
            {
                // 拼接默认格式的名字，如Slave_01
                name = "Slave_" + positionName.PadLeft(2, '0');
            }

            // 显示添加的从站设备名字
            addingModBusSlaveDeviceItemText = string.Format(addingModBusSlaveDeviceItemText, name);
            // By now an empty Name has been replaced with Slave_ plus the position name padded to
            // two characters, e.g. position "3" gives Slave_03 while "12" stays Slave_12.
            LoggerGUI.ShowMessage(addingModBusSlaveDeviceItemText);

            // 接下来就可以根据从站设备的具体位置名拼接给下属变量使用的参数
            string grpName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            // With PositionName "3" the group name is A03_ followed by DeviceTypeName and the
            // description is LOC(3); PadLeft only pads and never trims, and it needs a non-null
            // positionName.
            string desc = "LOC(" + positionName + ")";

            // 将从站设备存到数据库中

            log.Debug("调用数据库模块添加从站设备");
            // The stored record copies the connection fields from the input unchanged, as strings
            // that may be null, and fixes Category to SlaveDevice; the position is not stored here
            // but bound through the allocation below.
            JToken slaveObject = new JObject();
            slaveObject["ParentId"] = parentId;

            slaveObject["Name"] = name;
            slaveObject["Category"] = "SlaveDevice";
            slaveObject["DeviceType"] = deviceType;
            slaveObject["DeviceTypeName"] = deviceTypeName;
            slaveObject["Protocol"] = protocol;
            slaveObject["TCPInterval"] = tcpInterval;
            slaveObject["TCPTimeout"] = tcpTimeout;
            slaveObject["IPAddress"] = ipAddress;
            slaveObject["IPAddress2"] = ipAddress2;
            slaveObject["TCPPort"] = tcpPort;

            slaveObject["Status"] = 1;                         // 任何设备都有状态。连接、建立、超时、关闭
            slaveObject["Description"] = desc;

            ServerClient.CreateRequest("/Slave/AddDevice", slaveObject)
                        .Success(deviceIdObject =>
                        {
                            log.Debug("数据库模块成功添加从站设备");
                            // The id arrives as a string; the as-cast leaves deviceId null for any
                            // other response type.
                            deviceId = deviceIdObject as string;
                        })
                        .Error(ex =>
                        {
                            throw new Exception("数据库模块未能成功添加从站设备", ex);
                        })
                        .Request();

            log.Debug("添加ModbusRTU设备属性");
            // Each ordering, encoding and write-code setting falls back to a default when missing
            // or empty: "1" for the three byte orders and the string order, "0" for the encoding,
            // "5" and "6" for the single coil and single hold write codes.
            string byte16order = slaveJToken.Value<string>("Byte16Order");
            if (string.IsNullOrEmpty(byte16order))
            {
                byte16order = "1";
            }
            string byte32order = slaveJToken.Value<string>("Byte32Order");
            if (string.IsNullOrEmpty(byte32order))
            {
                byte32order = "1";
            }
            string byte64order = slaveJToken.Value<string>("Byte64Order");
            if (string.IsNullOrEmpty(byte64order))
            {
                byte64order = "1";
            }
            string stringOrder = slaveJToken.Value<string>("StringOrder");
            if (string.IsNullOrEmpty(stringOrder))
            {
                stringOrder = "1";
            }
            string stringEncode = slaveJToken.Value<string>("StringEncode");
            if (string.IsNullOrEmpty(stringEncode))
            {
                stringEncode = "0";
            }

            string writeSingleCoilCode = slaveJToken.Value<string>("WriteSingleCoilCode");
            if (string.IsNullOrEmpty(writeSingleCoilCode))
            {
                writeSingleCoilCode = "5";
            }
            string writeSingleHoldCode = slaveJToken.Value<string>("WriteSingleHoldCode");
            if (string.IsNullOrEmpty(writeSingleHoldCode))
            {
                writeSingleHoldCode = "6";
            }

            JToken propertyObject = new JObject();
            propertyObject["ParentId"] = deviceId;
            propertyObject["Byte16Order"] = byte16order;
            propertyObject["Byte32Order"] = byte32order;
            propertyObject["Byte64Order"] = byte64order;
            propertyObject["StringOrder"] = stringOrder;
            propertyObject["StringEncode"] = stringEncode;
            propertyObject["WriteSingleCoilCode"] = writeSingleCoilCode;
            propertyObject["WriteSingleHoldCode"] = writeSingleHoldCode;

            // Properties are keyed by the new device id through ParentId and written via the
            // property service rather than a direct request.
            DataLinkPropertyService.AddProperty(propertyObject);

            #region 将从站设备分配到位置资源上

            log.Debug("分配从站位置");
            JToken allocParam = new JObject();
            // Binds the position settled above to the new device id, the reverse of the
            // FreeResource calls made by UpdateDevice and DeleteDevice.
            allocParam["ResourceId"] = positionId;
            allocParam["DataId"] = deviceId;
            ServerClient.CreateRequest("/Position/AllocResource", allocParam)
                    .Success(_ =>
                    {
                        log.Debug("成功分配从站位置");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法分配从站位置", ex);
                    })
                    .Request();

            #endregion

            // 添加该MODBUS从站设备所拥有的MODBUS存储区域列表
            // 一开始所有存储区域都默认为不启用、空，地址为零地址，长度为0

            log.Debug("添加MODBUS存储区域列表");
            JToken aObject = new JObject();
            aObject["ParentId"] = deviceId;
            // Only ParentId is sent; the area service builds the device's area list from that
            // alone.
            DataLinkAreaService.AddAreaList(aObject);

            // 为MODBUS从站设备添加全局变量分组
            log.Debug("添加MODBUS从站设备的全局变量分组");
            // The group is linked through DataId to the device id, and UpdateDevice and
            // DeleteDevice later find it by that same id.
            JToken groupObject = new JObject();
            groupObject["DataId"] = deviceId;
            groupObject["Name"] = grpName;
            groupObject["Category"] = "ModBusSlave";                
            groupObject["Description"] = "MODBUS从站设备全局变量分组";

            ServerClient.CreateRequest("/CALVOMEX/AddGroup", groupObject)
                    .Success(_ =>
                    {
                        log.Debug("成功添加MODBUS从站设备的全局变量分组");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法添加MODBUS从站设备的全局变量分组", ex);
                    })
                    .Request();

            // 先判断groupJArray是否为空
            if (groupJArray != null && groupJArray.Count > 0)
            {
                // 将其转换成JArray对象
                JArray areaList = DeviceHelper.ToAreaList(groupJArray);
                // 判断数组是否为空
                if (areaList != null && areaList.Count > 0)
                {
                    // GroupList is converted by the device helper into an area list; variables are
                    // pushed only when that list is non-empty, so a device added without groups
                    // gets none.
                    log.Debug("添加MODBUS变量列表");
                    // ParentName is the group name without its type suffix, e.g. A03 against A03_
                    // plus DeviceTypeName, and GGroupId reuses the device id because the group is
                    // keyed by DataId.
                    JToken vObject = new JObject();
                    vObject["ParentId"] = deviceId;                         // 设备ID
                    vObject["ParentName"] = "A" + positionName.PadLeft(2, '0');           // 该设备中全局中变量分组的名称
                    vObject["ParentDescription"] = desc;                    // 该设备中全局中变量分组的描述
                    vObject["GGroupId"] = deviceId;                         // 全局变量分组
                    vObject["GGroupName"] = grpName;                        // 该设备中全局变量分组的名称
                    vObject["AreaList"] = areaList;                         // 设置变量列表

                    PresentationVariableService.UpdateVariableList(vObject);
                }

            }

            log.Debug("添加完成");

            return deviceId;
        }

        // Expects Id, Name, PositionName, PositionId and the connection fields in param; ParentId
        // and DeviceTypeName are not taken from param but from the stored record fetched first.
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改MODBUS从站设备...");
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

            log.Debug("调用数据库模块获取需要修改的从站设备");
            JToken slaveJToken = null;
            // The stored record is fetched so that fields not set below survive; only those fields
            // are overwritten before it is sent back.
            ServerClient.CreateRequest("/Slave/GetDevice", deviceId)
                    .Success(slaveObject =>
                    {
                        log.Debug("数据库模块成功获取需要修改的从站设备");
                        slaveJToken = slaveObject as JToken;
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法获取需要修改的从站设备", ex);
                    })
                    .Request();

            // 获取父ID和设备类型名
            string parentId = slaveJToken.Value<string>("ParentId");
            string deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");

            // 接下来就可以根据从站设备的具体位置名拼接给下属变量使用的参数
            string grpName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            // Both values come from the new PositionName, e.g. "5" gives A05_ plus the stored
            // DeviceTypeName and LOC(5); the description is written to the record every time, but
            // to the group only when the position changes.
            string desc = "LOC(" + positionName + ")";

            log.Debug("调用数据库模块修改从站设备");
            slaveJToken["Name"] = name;
            slaveJToken["Protocol"] = protocol;
            slaveJToken["TCPInterval"] = tcpInterval;
            slaveJToken["TCPTimeout"] = tcpTimeout;
            slaveJToken["IPAddress"] = ipAddress;
            slaveJToken["IPAddress2"] = ipAddress2;
            slaveJToken["TCPPort"] = tcpPort;
            slaveJToken["Description"] = desc;              // 已修改

            ServerClient.CreateRequest("/Slave/UpdateDevice", slaveJToken)
                        .Success(_ =>
                        {
                            log.Debug("数据库模块成功修改从站设备");
                        })
                        .Error(ex =>
                        {
                            throw new Exception("数据库模块未能成功修改从站设备", ex);
                        })
                        .Request();

            #region 如果设备位置名发生改变

            // 修改MODBUS从站位置资源
            // 原先的位置资源要先释放，然后分配新的位置

            log.Debug("获取旧的从站设备位置");
            string oldPositionId = null;
            JToken param0 = new JObject();
            param0["ParentId"] = parentId;
            param0["Category"] = "Slave";
            param0["DataId"] = deviceId;

            // The current position is found by the device id held in its DataId, within the
            // parent's Slave category.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param0)
                    .Success(oldPositionObject =>
                    {
                        log.Debug("成功获取旧的从站设备位置");
                        JToken positionJToken = oldPositionObject as JToken;
                        oldPositionId = positionJToken.Value<string>("Id");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法获取旧的从站设备位置", ex);
                    })
                    .Request();
            
            // 如果旧的从站设备位置与新的从站设备位置不匹配，说明需要更新从站设备位置
            if (oldPositionId != positionId)
            {
                // Runs only when the stored position id differs from PositionId by plain string
                // comparison; when they match, the group name and variable parents are left as
                // they are even if PositionName changed.
                log.Debug("释放旧的从站设备位置");
                // Freeing comes first and allocating second, so the device id ends up bound only
                // to the new position.
                ServerClient.CreateRequest("/Position/FreeResource", oldPositionId)
                        .Success(_ =>
                        {
                            log.Debug("成功释放旧的从站设备位置");
                        })
                        .Error(ex =>
                        {
                            throw new Exception("无法释放旧的从站设备位置", ex);
                        })
                        .Request();

                log.Debug("分配从站设备位置");
                JToken param1 = new JObject();
                param1["ResourceId"] = positionId;
                param1["DataId"] = deviceId;
                ServerClient.CreateRequest("/Position/AllocResource", param1)
                        .Success(_ =>
                        {
                            log.Debug("成功分配从站设备位置");
                        })
                        .Error(ex =>
                        {
                            throw new Exception("无法分配从站设备位置", ex);
                        })
                        .Request();

                log.Debug("获取MODBUS从站设备的全局变量分组");
                JToken gGroupJToken = null;
                // The group is fetched by device id, renamed in place and sent back whole so its
                // other fields stay as stored.
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", deviceId)
                        .Success(gGroupObject =>
                        {
                            log.Debug("成功获取MODBUS从站设备的全局变量分组");
                            gGroupJToken = gGroupObject as JToken;
                        })
                        .Error(ex =>
                        {
                            throw new Exception("无法获取MODBUS从站设备的全局变量分组", ex);
                        })
                        .Request();

                log.Debug("修改MODBUS从站设备的全局变量分组");
                gGroupJToken["Name"] = grpName;
                gGroupJToken["Description"] = desc;

                ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", gGroupJToken)
                        .Success(_ =>
                        {
                            log.Debug("成功修改MODBUS从站设备的全局变量分组");
                        })
                        .Error(ex =>
                        {
                            throw new Exception("无法修改MODBUS从站设备的全局变量分组", ex);
                        })
                        .Request();

                log.Debug("刷新MODBUS变量列表");
                // 此时接口的设备的变量父ID还没有变
                string parentName = "A" + positionName.PadLeft(2, '0');
                // FlushVariableList receives the new name and description, e.g. A05 and LOC(5) for
                // position "5", keyed by the unchanged device id.
                JToken updateParam = new JObject();
                updateParam["ParentId"] = deviceId;
                updateParam["ParentName"] = parentName;              // 可能已修改
                updateParam["ParentDescription"] = desc;             // 可能已修改

                DataLinkVariableService.FlushVariableList(updateParam);
            }

            #endregion

            log.Debug("修改完成");
        }

        // Needs Id and ParentId in param, as in a stored slave record such as the one
        // DataLinkSlaveDeviceService passes; the group goes first, then the position is found and
        // freed, then properties and the record itself.
        public void DeleteDevice(JToken param)
        {
            log.Debug("删除MODBUS从站设备...");
            string deviceId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");

            // 调用全局变量模块，给MODBUS从站设备删除对应的全局变量分组。所有的全局变量也会一并删除
            log.Debug("删除从站设备的全局变量分组");
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                    .Success(_ =>
                    {
                        log.Debug("成功删除从站设备的全局变量分组");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法删除从站设备的全局变量分组", ex);
                    })
                    .Request();

            // 获取从站设备的位置
            log.Debug("获取从站设备的位置");
            string positionId = null;
            JToken param0 = new JObject();
            param0["ParentId"] = parentId;
            param0["Category"] = "Slave";
            param0["DataId"] = deviceId;
            // The position must be found while the device still holds it, since the lookup keys on
            // the device id in DataId.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", param0)
                    .Success(positionObject =>
                    {
                        log.Debug("成功获取从站设备的位置");
                        JToken positionJToken = positionObject as JToken;
                        positionId = positionJToken.Value<string>("Id");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法获取从站设备的位置", ex);
                    })
                    .Request();

            // 释放从站设备的位置
            log.Debug("释放从站设备的位置");
            ServerClient.CreateRequest("/Position/FreeResource", positionId)
                    .Success(_ =>
                    {
                        log.Debug("成功释放从站设备的位置");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("无法释放从站设备的位置", ex);
                    })
                    .Request();

            // 调用数据库模块删除从站设备属性
            log.Debug("调用数据库模块删除ModBusSlave属性");
            // Unlike the other steps, a failure here is only logged at debug level and deletion of
            // the record continues.
            ServerClient.CreateRequest("/ModBus/DeletePropertyByParentId", deviceId)
                            .Success(_ =>
                            {
                                log.Debug("数据库模块成功删除ModBusSlave属性");
                            })
                            .Error(ex =>
                            {
                                log.Debug("数据库模块未能成功删除ModBusSlave属性");
                            })
                            .Request();

            // 调用数据库模块删除该从站设备
            log.Debug("调用数据库模块删除从站设备");
            // The record is deleted last, after everything keyed by its id has been removed or
            // released.
            ServerClient.CreateRequest("/Slave/DeleteDevice", deviceId)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除从站设备");
                    })
                    .Error(ex =>
                    {
                        throw new Exception("数据库模块未能成功删除从站设备", ex);
                    })
                    .Request();

            log.Debug("删除完成");
        }
    }
}
