/*
 * Creates, updates and deletes a CM710 slave device by sending a sequence of requests through the
 * event server client. Those requests cover position resources, the slave record, its ETH protocol
 * entries and an M3 memory group pointer, and the Modbus COM port service handles the serial port
 * list. Each step is a CreateRequest, Success, Error, Request chain whose Success callback writes
 * a local that later steps read, so the steps depend on running in the order written and on each
 * callback having run when Request() returns. Any Error callback throws, wrapping the server
 * error. AddDevice allocates position, then pointer, then ports, while DeleteDevice frees the
 * position, clears the group, frees the pointer, deletes the ports and removes the record last.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// The attribute lists the service name and the interface type this implementation is exposed
    /// under.
    /// </summary>
    [AppService(
        Names = new string[] { "CM710SlaveDeviceService" }, 
        Types = new Type[] { typeof(ICM710SlaveDeviceService) }
    )]
    public class CM710SlaveDeviceServiceImpl : ICM710SlaveDeviceService
    {
        // One NLog logger shared by all instances; the Debug lines trace each step so the step
        // that failed can be located in the log.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Client for every request path used below; it is injected, so it stays null until the
        // container assigns it, and every method needs it.
        [AppResource]
        public IEventServerClient ServerClient = null;

        // Owns the Modbus serial port list of a slave; each public method hands it the device id
        // while the slave record exists.
        [AppResource("DataLinkModBusCOMPortService")]
        public IDataLinkModBusCOMPortService COMPortService = null;

        // Supplies the translated message template shown when a device is added.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        // Shows the progress message to the user; only AddDevice uses it.
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI = null;

        // Returns the id the server assigns to the new slave. param supplies ParentId, and
        // slaveJToken holds the device fields plus the ETHList and COMList arrays. The steps must
        // run in this order because later ones need ids from earlier ones: the device id for ETH
        // entries, position and pointer, the pointer id for the group lookup, and the group id for
        // the port list.
        public string AddDevice(JToken param, JToken slaveJToken)
        {
            // The translated text is later used as a composite format string with the device name
            // as argument {0}.
            string messageFormat = LanguageHelper.Translate("${P700.Component.Slave.AddCM710DeviceItem}");

            log.Debug("添加CM710从站设备...");

            // 变量
            string deviceId = null;
            string parentId = param.Value<string>("ParentId");
            string name = slaveJToken.Value<string>("Name");
            string deviceType = slaveJToken.Value<string>("DeviceType");
            string deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");
            string protocol = slaveJToken.Value<string>("Protocol");
            string positionName = slaveJToken.Value<string>("PositionName");
            string positionId = slaveJToken.Value<string>("PositionId");
            int delayTime = slaveJToken.Value<int>("DelayTime");
            int scanRate = slaveJToken.Value<int>("ScanRate");
            int tcpTimeout = slaveJToken.Value<int>("TCPTimeout");
            int addrType = slaveJToken.Value<int>("AddrType");
            int orderNumber = slaveJToken.Value<int>("OrderNumber");
            string description = slaveJToken.Value<string>("Description");
            // Both lists are read with an as cast, so an absent or non-array ETHList or COMList
            // becomes null; AddETHList reads the Count of ETHList, so that list has to be present.
            JArray ethJArray = slaveJToken["ETHList"] as JArray;
            JArray comJArray = slaveJToken["COMList"] as JArray;

            // 获取从站位置
            if (positionId == null || positionId.Length < 1)
            {
                // A position is resolved here only when no PositionId is given; if an id is
                // supplied, PositionName must be given too, because the name and command below pad
                // it.
                log.Debug("获取从站位置");

                if (positionName == null || positionName.Length < 1)
                {
                    // With no name, ask for any free Slave position under the parent; the Success
                    // callback fills both positionId and positionName for the steps below.
                    JToken positionParam = new JObject();
                    positionParam["ParentId"] = parentId;
                    positionParam["Category"] = "Slave";

                    ServerClient.CreateRequest("/Position/GetFreeResource", positionParam)
                    .Success(delegate (object positionObject)
                    {
                        log.Debug("成功获取从站位置");

                        JToken positionJToken = positionObject as JToken;
                        positionId = positionJToken.Value<string>("Id");
                        positionName = positionJToken.Value<string>("Name");
                    })
                    .Error(delegate (Exception ex)
                    {
                        throw new Exception("无法获取从站位置", ex);
                    })
                    .Request();
                }
                else
                {
                    // Set only when the named position already holds a device; that earlier device
                    // is then deleted so the position can take the new one.
                    string positionDataId = null;

                    // Looks up the Slave position with this exact name under the parent; the
                    // response also carries DataId, the id of whatever occupies it.
                    JToken positionParam = new JObject();
                    positionParam["ParentId"] = parentId;
                    positionParam["Category"] = "Slave";
                    positionParam["Name"] = positionName;

                    ServerClient.CreateRequest("/Position/GetResourceByKey", positionParam)
                    .Success(delegate (object positionObject)
                    {
                        log.Debug("成功获取从站位置");

                        JToken positionJToken = positionObject as JToken;
                        positionId = positionJToken.Value<string>("Id");
                        positionName = positionJToken.Value<string>("Name");
                        positionDataId = positionJToken.Value<string>("DataId");
                    })
                    .Error(delegate (Exception ex)
                    {
                        throw new Exception("无法获取从站位置", ex);
                    })
                    .Request();

                    // An empty or absent DataId means no device occupies the position, so nothing
                    // is deleted.
                    if (positionDataId != null && positionDataId.Length > 0)
                    {
                        log.Debug("删除旧的从站设备");

                        // This runs before the new record is created and before AllocResource is
                        // sent for this position.
                        ServerClient.CreateRequest("/DataLink/SlaveDevice/DeleteDevice", positionDataId)
                        .Success(delegate (object _)
                        {
                            log.Debug("成功删除旧的从站设备");
                        })
                        .Error(delegate (Exception ex)
                        {
                            throw new Exception("无法删除旧的从站设备", ex);
                        })
                        .Request();
                    }
                }
            }

            // 设备名称
            if (name == null || name.Length < 1)
            {
                // Default name from the position: positionName "3" gives "Slave_03"; PadLeft only
                // pads, so "12" gives "Slave_12" and "123" is not cut.
                name = "Slave_" + positionName.PadLeft(2, '0');
            }

            // 显示消息
            messageFormat = String.Format(messageFormat, name);
            // Shown after the name is final, so a defaulted name appears in the message.
            LoggerGUI.ShowMessage(messageFormat);

            // 硬件描述
            string command = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            // The incoming Description is replaced by a position label. With positionName "3" and
            // DeviceTypeName "T", command is "A03_T" and description is "LOC(3)". Both are later
            // passed to the COM port list as the parent's name and description.
            description = "LOC(" + positionName + ")";

            // 调用 DataLinkSlaveDeviceService 模块添加从站设备
            log.Debug("调用数据库模块添加从站设备");

            // Status is fixed at 1 and Category at SlaveDevice; IPAddress is copied straight from
            // the input, not from the ETH list.
            JToken slaveParam = new JObject();
            slaveParam["ParentId"] = parentId;
            slaveParam["Name"] = name;
            slaveParam["Category"] = "SlaveDevice";
            slaveParam["DeviceType"] = deviceType;
            slaveParam["DeviceTypeName"] = deviceTypeName;
            slaveParam["Protocol"] = protocol;
            slaveParam["DelayTime"] = delayTime;
            slaveParam["ScanRate"] = scanRate;
            slaveParam["TCPTimeout"] = tcpTimeout;
            slaveParam["AddrType"] = addrType;
            slaveParam["IPAddress"] = slaveJToken.Value<string>("IPAddress");
            slaveParam["Status"] = 1;
            slaveParam["OrderNumber"] = orderNumber;
            slaveParam["Description"] = description;

            ServerClient.CreateRequest("/Slave/AddDevice", slaveParam)
            .Success(delegate (object deviceIdObject)
            {
                log.Debug("数据库模块成功添加从站设备");

                // deviceId is set only if the Success result is a string; otherwise it stays null,
                // is passed as null to every later step, and is returned as null.
                deviceId = deviceIdObject as String;
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块未能成功添加从站设备", ex);
            })
            .Request();

            // 添加 ETH 列表
            log.Debug("添加网络配置列表");

            JToken ethParam = new JObject();
            ethParam["ParentId"] = deviceId;

            // ETH entries are added before the position and pointer are allocated, and each one
            // gets the new device as its ParentId.
            AddETHList(ethParam, ethJArray);

            // 分配从站设备位置
            log.Debug("分配从站设备位置");

            JToken positionInsertParam = new JObject();
            positionInsertParam["ResourceId"] = positionId;
            positionInsertParam["DataId"] = deviceId;

            // Binds the resolved position resource to the new device id, which is the DataId that
            // later lookups by device use.
            ServerClient.CreateRequest("/Position/AllocResource", positionInsertParam)
            .Success(delegate (object _)
            {
                log.Debug("成功分配从站设备位置");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法分配从站设备位置", ex);
            })
            .Request();

            // 获取从站内存分组指针
            log.Debug("获取从站内存分组指针");

            string mPointerId = null;

            // Asks for an unused Slave pointer in storage area M3 under the same parent; the
            // pointer is allocated to the device only two steps later.
            JToken mPointerParam = new JObject();
            mPointerParam["ParentId"] = parentId;
            mPointerParam["StorageArea"] = "M3";
            mPointerParam["PointerType"] = "Slave";

            ServerClient.CreateRequest("/TMMM/GetFreePointer", mPointerParam)
            .Success(delegate (object mPointerObject)
            {
                log.Debug("成功获取从站内存分组指针");

                JToken mPointerJToken = mPointerObject as JToken;
                mPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法获取从站内存分组指针", ex);
            })
            .Request();

            // 获取从站设备内存分组
            log.Debug("获取从站设备内存分组");

            string mBlockId = null;

            JToken mBlockParam = new JObject();
            // The group is found by the pointer id, not the device id, so this step needs
            // mPointerId from the previous step.
            mBlockParam["DataId"] = mPointerId;
            mBlockParam["StorageArea"] = "M3";
            mBlockParam["Category"] = "Slave";

            ServerClient.CreateRequest("/TMMM/GetGroupByKey", mBlockParam)
            .Success(delegate (object mBlockObject)
            {
                log.Debug("成功获取从站设备内存分组");

                JToken mBlockJToken = mBlockObject as JToken;
                mBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法获取从站设备内存分组", ex);
            })
            .Request();

            // 分配从站设备内存分组指针
            log.Debug("分配从站设备内存分组指针");

            JToken mPointerInsertParam = new JObject();
            mPointerInsertParam["PointerId"] = mPointerId;
            mPointerInsertParam["DataId"] = deviceId;

            // Allocating links the pointer to the device id, which is how DeleteDevice later finds
            // it with GetPointerByDataId.
            ServerClient.CreateRequest("/TMMM/AllocPointer", mPointerInsertParam)
            .Success(delegate (object _)
            {
                log.Debug("成功分配从站设备内存分组指针");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法分配从站设备内存分组指针", ex);
            })
            .Request();

            // 添加 MODBUS 串行端口列表
            log.Debug("添加MODBUS串行端口列表");

            JToken comParam = new JObject();
            comParam["ParentId"] = deviceId;
            comParam["ParentName"] = command;
            comParam["ParentDescription"] = description;
            comParam["ParentMBlockId"] = mBlockId;

            // The port list receives the group id found above, together with the command and
            // description as the parent's name and description.
            COMPortService.AddPortList(comParam, comJArray);

            // 完成
            log.Debug("添加完成");

            // Returned only after all steps have completed, so a caller gets an id once the ports
            // are added.
            return deviceId;
        }

        // Applies edits to an existing slave identified by Id. Only Name, DelayTime, ScanRate,
        // TCPTimeout, AddrType and the generated Description are written to the record, and the
        // stored record keeps its ParentId, DeviceTypeName and other fields. ETH entries get only
        // a new IP address, and the position and ports change only when PositionId differs from
        // the stored position.
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改CM710从站设备...");

            // 变量
            string deviceId = param.Value<string>("Id");
            string name = param.Value<string>("Name");
            string positionName = param.Value<string>("PositionName");
            string positionId = param.Value<string>("PositionId");
            int delayTime = param.Value<int>("DelayTime");
            int scanRate = param.Value<int>("ScanRate");
            int tcpTimeout = param.Value<int>("TCPTimeout");
            int addrType = param.Value<int>("AddrType");
            JArray ethJArray = param["ETHList"] as JArray;
            JArray comJArray = param["COMList"] as JArray;

            // 调用数据库模块获取需要修改的从站设备
            log.Debug("调用数据库模块获取需要修改的从站设备");

            JToken slaveJToken = null;

            // The stored record is fetched first because ParentId and DeviceTypeName come from it,
            // not from param, and the same object is sent back as the update.
            ServerClient.CreateRequest("/Slave/GetDevice", deviceId)
            .Success(delegate (object slaveObject)
            {
                log.Debug("数据库模块成功获取需要修改的从站设备");

                slaveJToken = slaveObject as JToken;
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块未能成功获取需要修改的从站设备", ex);
            })
            .Request();

            // slaveJToken is non-null here only if GetDevice succeeded with a JToken result.
            string parentId = slaveJToken.Value<string>("ParentId");
            string deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");

            // 硬件描述
            string command = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            string description = "LOC(" + positionName + ")";

            // 调用 DataLinkSlaveDeviceService 模块修改从站设备
            log.Debug("调用数据库模块修改从站设备");

            // The fetched token is edited in place, so any field not set here is sent back
            // unchanged.
            slaveJToken["Name"] = name;
            slaveJToken["DelayTime"] = delayTime;
            slaveJToken["ScanRate"] = scanRate;
            slaveJToken["TCPTimeout"] = tcpTimeout;
            slaveJToken["AddrType"] = addrType;
            slaveJToken["Description"] = description;

            ServerClient.CreateRequest("/Slave/UpdateDevice", slaveJToken)
            .Success(delegate (object _)
            {
                log.Debug("数据库模块成功修改从站设备");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块未能成功修改从站设备");
            })
            .Request();

            // 修改 EHT 列表
            log.Debug("修改网络配置列表");

            // Runs whether or not the position changes; each ETHList entry must carry the Id of an
            // existing entry.
            UpdateETHList(ethJArray);

            // 获取旧从站设备位置
            log.Debug("获取旧的从站设备位置");

            string oldPositionId = null;

            JToken positionParam = new JObject();
            positionParam["ParentId"] = parentId;
            positionParam["Category"] = "Slave";
            // The current position is found by the device id it is allocated to.
            positionParam["DataId"] = deviceId;

            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParam)
            .Success(delegate (object oldPositionObject)
            {
                log.Debug("成功获取旧的从站设备位置");

                JToken oldPositionJToken = oldPositionObject as JToken;
                oldPositionId = oldPositionJToken.Value<string>("Id");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法获取旧的从站设备位置", ex);
            })
            .Request();

            // 判断从站设备位置变化
            if (oldPositionId != positionId)
            {
                // 释放旧的从站设备位置
                log.Debug("释放旧的从站设备位置");

                // String != compares values, so an identical id skips this branch, while a null
                // PositionId differs from any found id and enters it. The old position is freed
                // before the new one is allocated.
                ServerClient.CreateRequest("/Position/FreeResource", oldPositionId)
                .Success(delegate (object _)
                {
                    log.Debug("成功释放旧的从站设备位置");
                })
                .Error(delegate (Exception ex)
                {
                    throw new Exception("无法释放旧的从站设备位置", ex);
                })
                .Request();

                // 分配新的从站设备位置
                log.Debug("分配新的从站设备位置");

                JToken newPositionParam = new JObject();
                newPositionParam["ResourceId"] = positionId;
                newPositionParam["DataId"] = deviceId;

                // positionId is used exactly as given in param; unlike AddDevice, there is no
                // free-slot or name lookup here.
                ServerClient.CreateRequest("/Position/AllocResource", newPositionParam)
                .Success(delegate (object _)
                {
                    log.Debug("成功分配新的从站设备位置");
                })
                .Error(delegate (Exception ex)
                {
                    throw new Exception("无法分配新的从站设备位置", ex);
                })
                .Request();

                // 刷新 MODBUS 串行端口列表
                log.Debug("刷新MODBUS串行端口列表");

                JToken comParam = new JObject();
                comParam["ParentId"] = deviceId;
                comParam["ParentName"] = command;
                comParam["ParentDescription"] = description;

                // The flush sends no group id, because the memory pointer is not touched by a
                // position move; command and description are built from the PositionName in param,
                // not from the stored position.
                COMPortService.FlushPortList(comParam);
            }

            log.Debug("修改完成");
        }

        // Removes a slave and what AddDevice attached to it, largely in reverse. param needs Id
        // and ParentId. The position and pointer are looked up by DataId first, and the slave
        // record itself is deleted last.
        public void DeleteDevice(JToken param)
        {
            log.Debug("删除CM710从站设备...");

            // 变量
            string deviceId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");

            // 获取 从站设备位置
            log.Debug("获取从站设备的位置");

            string positionId = null;

            JToken positionParam = new JObject();
            positionParam["ParentId"] = parentId;
            positionParam["Category"] = "Slave";
            positionParam["DataId"] = deviceId;

            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParam)
            .Success(delegate (object positionObject)
            {
                log.Debug("成功获取从站设备的位置");

                JToken positionJToken = positionObject as JToken;
                positionId = positionJToken.Value<string>("Id");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法获取从站设备的位置", ex);
            })
            .Request();

            // 释放从站设备位置
            log.Debug("释放从站设备位置");

            // positionId comes from the lookup above and is released here before the memory steps.
            ServerClient.CreateRequest("/Position/FreeResource", positionId)
            .Success(delegate (object _)
            {
                log.Debug("成功释放从站设备位置");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法释放从站设备位置");
            })
            .Request();

            // 获取从站内存分组指针
            log.Debug("获取从站设备的内存分组指针");

            string mPointerId = null;

            JToken mPointerParam = new JObject();
            mPointerParam["ParentId"] = parentId;
            mPointerParam["StorageArea"] = "M3";
            mPointerParam["PointerType"] = "Slave";
            // Unlike AddDevice, which asks for a free pointer, this finds the pointer already
            // allocated to this device.
            mPointerParam["DataId"] = deviceId;

            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", mPointerParam)
            .Success(delegate (object mPointerObject)
            {
                log.Debug("成功获取从站设备的内存分组指针");

                JToken mPointerJToken = mPointerObject as JToken;
                mPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法获取从站设备的内存分组指针", ex);
            })
            .Request();

            // 获取从站设备内存分组
            log.Debug("获取从站设备的内存分组");

            string mBlockId = null;

            JToken mBlockParam = new JObject();
            // Same group lookup as in AddDevice, keyed by the pointer id rather than the device
            // id.
            mBlockParam["DataId"] = mPointerId;
            mBlockParam["StorageArea"] = "M3";
            mBlockParam["Category"] = "Slave";

            ServerClient.CreateRequest("/TMMM/GetGroupByKey", mBlockParam)
            .Success(delegate (object mBlockObject)
            {
                log.Debug("成功获取从站设备的内存分组");

                JToken mBlockJToken = mBlockObject as JToken;
                mBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法获取从站设备的内存分组", ex);
            })
            .Request();

            // 清空从站设备内存分组
            log.Debug("清空从站设备的内存分组");

            // The group is cleared before its pointer is freed, while mPointerId still refers to
            // this device.
            ServerClient.CreateRequest("/TMMM/ClearGroup", mBlockId)
            .Success(delegate (object _)
            {
                log.Debug("成功清空从站设备的内存分组");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法清空从站设备的内存分组", ex);
            })
            .Request();

            // 释放从站设备内存分组指针
            log.Debug("释放从站设备的内存分组指针");

            ServerClient.CreateRequest("/TMMM/FreePointer", mPointerId)
            .Success(delegate (object _)
            {
                log.Debug("成功释放从站设备的内存分组指针");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("无法释放从站设备的内存分组指针", ex);
            })
            .Request();

            // 删除 MODBUS 串行端口列表
            log.Debug("删除MODBUS串行端口列表");

            // Ports are removed by device id before the slave record itself is deleted.
            COMPortService.DeletePortList(deviceId);

            // 调用 DataLinkSlaveDeviceService 模块删除从站设备
            log.Debug("调用数据库模块删除从站设备");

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

            // 完成
            log.Debug("删除完成");
        }

        // Adds every entry of ethJArray under param's ParentId, after padding short lists. The
        // padding check only counts entries: two entries become four, but three become five, and
        // existing names or orders are not compared. New entries are appended to the caller's
        // array, so slaveJToken's ETHList changes too. The ids returned by AddETH are not kept.
        private void AddETHList(JToken param, JArray ethJArray)
        {
            log.Debug("添加CM710从站设备的网络配置列表...");

            // 网络配置列表不足 4 个 ETH 协议时，补上 ip3 和 ip4 两项默认配置。

            if (ethJArray.Count < 4)
            {
                // The default entries have no IP address and are enabled. Their OrderNumber values
                // 2 and 3 match the naming rule in AddETH, where order n is named ip(n+1).
                JToken ip3 = new JObject();
                ip3["Name"] = "ip3";
                ip3["Path"] = "3";
                ip3["IPAddress"] = null;
                ip3["Enable"] = true;
                ip3["OrderNumber"] = 2;
                ethJArray.Add(ip3);

                JToken ip4 = new JObject();
                ip4["Name"] = "ip4";
                ip4["Path"] = "4";
                ip4["IPAddress"] = null;
                ip4["Enable"] = true;
                ip4["OrderNumber"] = 3;
                ethJArray.Add(ip4);
            }

            foreach (JToken ethJToken in ethJArray)
            {
                AddETH(param, ethJToken);
            }

            log.Debug("添加完成");
        }

        // Adds one ETH protocol entry and returns the server's id, or null if the result is not a
        // string.
        private string AddETH(JToken param, JToken ethJToken)
        {
            log.Debug("添加CM710从站设备的网络配置...");

            // 变量
            string ethId = null;
            string parentId = param.Value<string>("ParentId");
            string name = ethJToken.Value<string>("Name");
            string path = ethJToken.Value<string>("Path");
            string ipAddress = ethJToken.Value<string>("IPAddress");
            bool enable = ethJToken.Value<bool>("Enable");
            int orderNumber = ethJToken.Value<int>("OrderNumber");

            if (name == null || name.Length < 1)
            {
                // Default name from the order: OrderNumber 0 gives "ip1" and 3 gives "ip4"; an
                // absent OrderNumber reads as 0.
                name = "ip" + (orderNumber + 1);
            }

            // 调用数据库模块添加网络配置列表
            log.Debug("调用数据库模块添加网络配置");

            JToken ethParam = new JObject();
            ethParam["ParentId"] = parentId;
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
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块无法添加添加网络配置", ex);
            })
            .Request();

            log.Debug("添加完成");

            return ethId;
        }

        // Updates each entry in list order; an empty list sends no requests.
        private void UpdateETHList(JArray ethJArray)
        {
            log.Debug("修改CM710从站设备的网络配置列表...");

            foreach (JToken ethJToken in ethJArray)
            {
                UpdateETH(ethJToken);
            }

            log.Debug("修改完成");
        }

        // Only the IP address of an existing entry, found by its Id, is changed; the name, path,
        // enable flag and order in the input are not sent.
        private void UpdateETH(JToken ethJToken)
        {
            log.Debug("修改CM710从站设备的网络配置...");

            // 变量
            string ethId = ethJToken.Value<string>("Id");
            string ipAddress = ethJToken.Value<string>("IPAddress");

            // 调用数据库模块修改 EHT 列表
            log.Debug("调用数据库模块修改网络配置");

            JToken ethParam = new JObject();
            // The entry id is sent under the key ProtocolId for this request, not Id.
            ethParam["ProtocolId"] = ethId;
            ethParam["IPAddress"] = ipAddress;

            ServerClient.CreateRequest("/ETHProtocol/UpdateIPAddress", ethParam)
            .Success(delegate (object _)
            {
                log.Debug("数据库模块成功修改网络配置");
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块未能成功修改网络配置", ex);
            })
            .Request();

            log.Debug("修改完成");
        }
    }
}
