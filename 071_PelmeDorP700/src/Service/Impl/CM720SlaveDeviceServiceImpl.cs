/*
 * Creates, edits and removes a slave device record together with its position slot, its "I" and
 * "Q" memory-group pointers, its network-setting entries and its DP configuration, by sending
 * JObject payloads to named request paths on ServerClient. Each Success callback stores its result
 * in a local that a later step reads after Request() returns, so the steps form a chain in which
 * later payloads need ids gathered earlier. AddDevice creates the record first because its new id
 * keys every later allocation, and DeleteDevice releases those allocations before removing the
 * record. AddDevice and UpdateDevice derive the DP configuration's names from the position name
 * with the same formula.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// The class keeps no state of its own besides the static logger and the four public service
    /// fields. Every method builds fresh request objects and locals, and lambdas capture those
    /// locals to carry results out of the callbacks.
    /// </summary>
    [AppService(
        Names = new string[] { "CM720SlaveDeviceService" },
        Types = new Type[] { typeof(ICM720SlaveDeviceService) }
    )]
    public class CM720SlaveDeviceServiceImpl : ICM720SlaveDeviceService
    {
        // NLog names this logger after the enclosing class. It records each step's progress and
        // also the errors that the update path and the network-entry helpers only log instead of
        // throwing.
        private static Logger log = LogManager.GetCurrentClassLogger();

        //App资源
        [AppResource]
        public IEventServerClient ServerClient;
        // None of these public fields is assigned in this class, so each must be set before any
        // method is called. DPConfigService receives the block ids and derived names once the
        // device's memory groups are known.
        [AppResource("CM720DPConfigService")]
        public ICM720DPConfigService DPConfigService;
        // Used only to translate the message key for the on-screen progress line in AddDevice.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        // Shows that translated progress line to the user, separately from the NLog log.
        [AppResource("LoggerGUI")]
        public ILoggerGUI LoggerGUI;
        /// <summary>
        /// 添加从站设备
        /// </summary>
        /// <param name="param">从站设备父节点参数</param>
        /// <param name="slaveJToken">从站设备节点参数</param>
        /// <returns>从站设备Id</returns>
        public string AddDevice(JToken param, JToken slaveJToken)
        {
            // The translated text serves as a string.Format pattern with the device name as its
            // only argument. It is fetched here but formatted only after a default name may have
            // been assigned.
            var AddCM720DeviceItem = LanguageHelper.Translate("${P700.Component.Slave.AddCM720DeviceItem}");
            log.Debug("添加CM720从站设备...");

            // deviceId stays null until the /Slave/AddDevice Success callback sets it. The network
            // entries, the position allocation and both pointer allocations all use it afterwards.
            string deviceId = null;

            // parentId comes from the parent-node param, not from slaveJToken. It scopes the
            // position and pointer lookups to that parent.
            var parentId = param.Value<string>("ParentId");

            //获取结构化节点参数
            var name = slaveJToken.Value<string>("Name");
            var deviceType = slaveJToken.Value<string>("DeviceType");
            var deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");
            var protocol = slaveJToken.Value<string>("Protocol");
            var positionName = slaveJToken.Value<string>("PositionName");
            var positionId = slaveJToken.Value<string>("PositionId");
            // In Newtonsoft.Json, Value<int> on a missing key yields 0. An absent DelayTime,
            // ScanRate, TCPTimeout, AddrType or OrderNumber is therefore sent on as 0.
            var delayTime = slaveJToken.Value<int>("DelayTime");
            var scanRate = slaveJToken.Value<int>("ScanRate");
            var minTimeout = slaveJToken.Value<int>("TCPTimeout");
            var isAbsAddr = slaveJToken.Value<int>("AddrType");
            var cfgId = slaveJToken.Value<string>("ConfigTemplateId");
            var cfgName = slaveJToken.Value<string>("ConfigTemplateName");
            var orderNumber = slaveJToken.Value<int>("OrderNumber");
            var description = slaveJToken.Value<string>("Description");
            // The as-cast gives null when ETHList is missing or is not an array. AddETHList's
            // foreach then throws NullReferenceException.
            var ethJArray = slaveJToken["ETHList"] as JArray;
            // When PositionId is supplied, both lookups are skipped and the given PositionId and
            // PositionName are used as they are. No occupancy check is made for that slot.
            if (positionId == null || positionId.Length < 1)
            {
                //如果没有指定从站位置
                log.Debug("获取从站位置");
                // With neither an id nor a name, the server is asked for a free "Slave" slot under
                // the parent. Both the id and the name come back from that call, so the naming
                // steps below have a position name to work with.
                if (positionName == null || positionName.Length < 1)
                {
                    //如果也没有指定从站位置名
                    //获取一个空闲的从站位置
                    var reqParam = new JObject();
                    reqParam["ParentId"] = parentId;
                    reqParam["Category"] = "Slave";

                    ServerClient.CreateRequest("/Position/GetFreeResource", reqParam)
                    .Success((positionObject) =>
                    {
                        log.Debug("成功获取从站位置");
                        var positionJToken = positionObject as JToken;
                        positionId = positionJToken.Value<string>("Id");
                        positionName = positionJToken.Value<string>("Name");
                    })
                    .Error((Exception ex) =>
                    {
                        // The failure is rethrown with the original exception as its inner
                        // exception, so the cause stays available to whatever catches it.
                        throw new Exception("无法获取从站位置", ex);
                    })
                    .Request();
                }
                else
                {
                    //如果指定了从站位置名
                    //进一步查询指定位置是否已经已经被占用
                    string positionDataId = null;
                    // The named slot is looked up by key. Its Id becomes the slot to allocate, and
                    // its DataId tells whether a device is already bound to it.
                    var reqParam = new JObject();
                    reqParam["ParentId"] = parentId;
                    reqParam["Category"] = "Slave";
                    reqParam["Name"] = positionName;

                    ServerClient.CreateRequest("/Position/GetResourceByKey", reqParam)
                    .Success((positionObject) =>
                    {
                        log.Debug("成功获取从站位置");
                        var positionJToken = positionObject as JToken;
                        positionId = positionJToken.Value<string>("Id");
                        positionName = positionJToken.Value<string>("Name");
                        positionDataId = positionJToken.Value<string>("DataId");
                    })
                    .Error((Exception ex) =>
                    {
                        throw new Exception("无法获取从站位置", ex);
                    })
                    .Request();

                    // A non-empty DataId means another device already occupies the named slot.
                    // That device is deleted through /DataLink/SlaveDevice/DeleteDevice before the
                    // new device is created and bound to the slot.
                    if (positionDataId != null && positionDataId.Length > 0)
                    {
                        //如果旧的从站设备存在
                        log.Debug("删除旧的从站设备");
                        ServerClient.CreateRequest("/DataLink/SlaveDevice/DeleteDevice", positionDataId)
                        .Success((_) =>
                        {
                            log.Debug("成功删除旧的从站设备");
                        })
                        .Error((Exception ex) =>
                        {
                            throw new Exception("无法删除旧的从站设备", ex);
                        })
                        .Request();

                    }

                }
            }
            // The default name pads the position name to two characters. Position "3" gives
            // "Slave_03", "12" stays "Slave_12", and "123" stays unpadded as "Slave_123".
            // positionName must be non-null here, or PadLeft throws NullReferenceException.
            if (name == null || name.Length < 1)
            {
                //如果没有指定从站设备名
                name = "Slave_" + positionName.PadLeft(2, '0');
            }

            // Because the name is formatted in only after any default is assigned, the on-screen
            // message shows the final name.
            AddCM720DeviceItem = string.Format(AddCM720DeviceItem, name);
            LoggerGUI.ShowMessage(AddCM720DeviceItem);

            // The variable name and group name share one value, built from the padded position and
            // the device type name. Position "3" with type name "T" gives "A03_T". UpdateDevice
            // builds the same string, so both paths produce matching names.
            var gVariableName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            var gGroupName = gVariableName;
            // Description is replaced by the position tag, for example "LOC(3)" for position "3".
            // The same string goes to the device record and to the DP configuration.
            description = "LOC(" + positionName + ")";

            log.Debug("调用数据库模块添加从站设备");
            // The stored record takes its fields from slaveJToken, except Description, which is
            // the derived tag. IPAddress is read straight from slaveJToken here, and Status is
            // fixed at 1.
            var reqParamAdd = new JObject();
            reqParamAdd["ParentId"] = parentId;
            reqParamAdd["Name"] = name;
            reqParamAdd["Category"] = "SlaveDevice";
            reqParamAdd["DeviceType"] = deviceType;
            reqParamAdd["DeviceTypeName"] = deviceTypeName;
            reqParamAdd["Protocol"] = protocol;
            reqParamAdd["DelayTime"] = delayTime;
            reqParamAdd["ScanRate"] = scanRate;
            reqParamAdd["TCPTimeout"] = minTimeout;
            reqParamAdd["AddrType"] = isAbsAddr;
            reqParamAdd["IPAddress"] = slaveJToken.Value<string>("IPAddress");
            reqParamAdd["Status"] = 1;
            reqParamAdd["OrderNumber"] = orderNumber;
            reqParamAdd["Description"] = description;

            // The record is created before anything that needs its id. deviceId is taken from the
            // Success result with an as-cast, so a result that is not a string leaves it null.
            ServerClient.CreateRequest("/Slave/AddDevice", reqParamAdd)
            .Success((deviceIdObject) =>
            {
                log.Debug("数据库模块成功添加从站设备");
                deviceId = deviceIdObject as string;
            })
            .Error((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功添加从站设备", ex);
            })
            .Request();

            log.Debug("添加网络配置列表");
            // Each network entry is stored as a child of the new device, so deviceId is passed as
            // the ParentId.
            var ethParam = new JObject();
            ethParam["ParentId"] = deviceId;
            AddETHList(ethParam, ethJArray);

            log.Debug("分配从站设备位置");
            // Binds the slot positionId to the new device id. UpdateDevice and DeleteDevice later
            // find this slot again by querying with deviceId as DataId.
            var allocReqParam = new JObject();
            allocReqParam["ResourceId"] = positionId;
            allocReqParam["DataId"] = deviceId;

            ServerClient.CreateRequest("/Position/AllocResource", allocReqParam)
            .Success((_) =>
            {
                log.Debug("成功分配从站设备位置");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法分配从站设备位置", ex);
            })
            .Request();

            log.Debug("获取从站输入内存分组指针");
            // The "I" area is set up in three dependent steps. First a free DP pointer is taken
            // under the parent, then the memory group keyed by that pointer's id is looked up,
            // then the pointer is bound to the device. The group id becomes ParentIMBlockId in the
            // DP configuration.
            string iMPointerId = null;
            var getMPointerReqParamAdd = new JObject();
            getMPointerReqParamAdd["ParentId"] = parentId;
            getMPointerReqParamAdd["StorageArea"] = "I";
            getMPointerReqParamAdd["PointerType"] = "DP";

            ServerClient.CreateRequest("/TMMM/GetFreePointer", getMPointerReqParamAdd)
            .Success((mPointerObject) =>
            {
                log.Debug("成功获取从站输入内存分组指针");
                var mPointerJToken = mPointerObject as JToken;
                iMPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站输入内存分组指针", ex);
            })
            .Request();

            log.Debug("获取从站设备输入内存分组");
            string iMBlockId = null;
            var getMBlockReqParamAdd = new JObject();
            // The group is keyed by the pointer id sent as DataId. It can only be found after
            // GetFreePointer has filled iMPointerId.
            getMBlockReqParamAdd["DataId"] = iMPointerId;
            getMBlockReqParamAdd["StorageArea"] = "I";
            getMBlockReqParamAdd["Category"] = "DP";

            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getMBlockReqParamAdd)
            .Success((mBlockObject) =>
            {
                log.Debug("成功获取从站设备输入内存分组");
                var mBlockJToken = mBlockObject as JToken;
                iMBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站设备输入内存分组", ex);
            })
            .Request();

            log.Debug("分配从站设备输入内存分组指针");
            var mPointerReqParamAdd = new JObject();
            // Binding the pointer to deviceId is what lets UpdateDevice and DeleteDevice find it
            // again through /TMMM/GetPointerByDataId.
            mPointerReqParamAdd["PointerId"] = iMPointerId;
            mPointerReqParamAdd["DataId"] = deviceId;

            ServerClient.CreateRequest("/TMMM/AllocPointer", mPointerReqParamAdd)
            .Success((_) =>
            {
                log.Debug("成功分配从站设备输入内存分组指针");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法分配从站设备输入内存分组指针", ex);
            })
            .Request();

            log.Debug("获取从站输出内存分组指针");
            // The "Q" area follows the same three-step sequence. Its group id becomes
            // ParentQMBlockId.
            string qMPointerId = null;
            var getQMPointerReqParamAdd = new JObject();
            getQMPointerReqParamAdd["ParentId"] = parentId;
            getQMPointerReqParamAdd["StorageArea"] = "Q";
            getQMPointerReqParamAdd["PointerType"] = "DP";

            ServerClient.CreateRequest("/TMMM/GetFreePointer", getQMPointerReqParamAdd)
            .Success((mPointerObject) =>
            {
                log.Debug("成功获取从站输出内存分组指针");
                var mPointerJToken = mPointerObject as JToken;
                qMPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站输出内存分组指针", ex);
            })
            .Request();

            log.Debug("获取从站设备输出内存分组");
            string qMBlockId = null;
            var getQMBlockReqParamAdd = new JObject();
            getQMBlockReqParamAdd["DataId"] = qMPointerId;
            getQMBlockReqParamAdd["StorageArea"] = "Q";
            getQMBlockReqParamAdd["Category"] = "DP";

            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getQMBlockReqParamAdd)
            .Success((mBlockObject) =>
            {
                log.Debug("成功获取从站设备输出内存分组");
                var mBlockJToken = mBlockObject as JToken;
                qMBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站设备输出内存分组", ex);
            })
            .Request();

            log.Debug("分配从站设备输出内存分组指针");
            var qMPointerReqParamAdd = new JObject();
            qMPointerReqParamAdd["PointerId"] = qMPointerId;
            qMPointerReqParamAdd["DataId"] = deviceId;

            ServerClient.CreateRequest("/TMMM/AllocPointer", qMPointerReqParamAdd)
            .Success((_) =>
            {
                log.Debug("成功分配从站设备输出内存分组指针");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法分配从站设备输出内存分组指针", ex);
            })
            .Request();


            //生成DP配置模板
            var dpParam = new JObject();
            // The DP configuration comes last, once both group ids and the derived names exist.
            // cfgId and cfgName select the template it is built from.
            dpParam["ParentId"] = parentId;
            dpParam["DeviceId"] = deviceId;
            dpParam["ParentIMBlockId"] = iMBlockId;
            dpParam["ParentQMBlockId"] = qMBlockId;
            dpParam["ParentGGroupName"] = gGroupName;
            dpParam["ParentGVariableName"] = gVariableName;
            dpParam["ParentDescription"] = description;
            dpParam["ConfigTemplateId"] = cfgId;
            dpParam["ConfigTemplateName"] = cfgName;

            DPConfigService.AddConfig(dpParam);

            log.Debug("添加完成");
            // Returns the id from /Slave/AddDevice, which is null if that Success result was not a
            // string.
            return deviceId;
        }

        /// <summary>
        /// 修改从站设备
        /// </summary>
        /// <param name="param">从站设备参数</param>
        public void UpdateDevice(JToken param)
        {
            // Applies edits from param to an existing device. The stored record is fetched and
            // patched, and network IPs are updated. The slot is swapped when PositionId differs
            // from the bound one. Finally the DP configuration is updated with names rebuilt from
            // PositionName.
            log.Debug("修改CM720从站设备...");

            // deviceId identifies the record to edit. Unlike AddDevice, ParentId and
            // DeviceTypeName are read from the stored record, not from param.
            var deviceId = param.Value<string>("Id");

            //获取结构化节点参数
            var name = param.Value<string>("Name");
            var positionName = param.Value<string>("PositionName");
            var positionId = param.Value<string>("PositionId");
            var delayTime = param.Value<int>("DelayTime");
            var scanRate = param.Value<int>("ScanRate");
            var minTimeout = param.Value<int>("TCPTimeout");
            var isAbsAddr = param.Value<int>("AddrType");
            var cfgId = param.Value<string>("ConfigTemplateId");
            var ethJArray = param["ETHList"] as JArray;

            log.Debug("调用数据库模块获取需要修改的从站设备");

            // slaveJToken receives the stored record. The edits are written into this same token
            // and it is sent back whole, so fields not touched here keep their stored values.
            JToken slaveJToken = null;
            ServerClient.CreateRequest("/Slave/GetDevice", deviceId)
            .Success((slaveObject) =>
            {
                log.Debug("数据库模块成功获取需要修改的从站设备");
                slaveJToken = slaveObject as JToken;
            })
            .Error((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功获取需要修改的从站设备", ex);
            })
            .Request();

            var parentId = slaveJToken.Value<string>("ParentId");
            var deviceTypeName = slaveJToken.Value<string>("DeviceTypeName");

            // PositionName from param is required. It feeds the derived names even when the slot
            // does not change, and a null value makes PadLeft throw NullReferenceException.
            var gVariableName = "A" + positionName.PadLeft(2, '0') + "_" + deviceTypeName;
            var gGroupName = gVariableName;
            var description = "LOC(" + positionName + ")";

            log.Debug("调用数据库模块修改从站设备");
            // Only Name, DelayTime, ScanRate, TCPTimeout, AddrType and Description change.
            // DeviceType, Protocol, OrderNumber and the record's IPAddress stay as stored.
            slaveJToken["Name"] = name;
            slaveJToken["DelayTime"] = delayTime;
            slaveJToken["ScanRate"] = scanRate;
            slaveJToken["TCPTimeout"] = minTimeout;
            slaveJToken["AddrType"] = isAbsAddr;
            slaveJToken["Description"] = description;

            ServerClient.CreateRequest("/Slave/UpdateDevice", slaveJToken)
            .Success((_) =>
            {
                log.Debug("数据库模块成功修改从站设备");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功修改从站设备");
            })
            .Request();

            log.Debug("修改网络配置列表");
            // Only the IP address of each listed entry is changed. Entries are neither added nor
            // removed on this path.
            UpdateETHList(ethJArray);

            //修改DP配置模板
            var isPositionChanged = false;

            log.Debug("获取旧的从站设备位置");
            string oldPositionId = null;
            var getPositionParam = new JObject();
            getPositionParam["ParentId"] = parentId;
            getPositionParam["Category"] = "Slave";
            getPositionParam["DataId"] = deviceId;

            // The current slot is found with the device id as DataId, which is the binding that
            // AllocResource made in AddDevice.
            ServerClient.CreateRequest("/Position/GetResourceByDataId", getPositionParam)
            .Success((oldPositionObject) =>
            {
                log.Debug("成功获取旧的从站设备位置");
                var oldPositionJToken = oldPositionObject as JToken;
                oldPositionId = oldPositionJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取旧的从站设备位置", ex);
            })
            .Request();

            // String != compares contents, so the slot is swapped only when the ids differ. The
            // old slot is freed before the new one is bound. A null PositionId in param differs
            // from any non-null stored id, so it also takes this branch.
            if (oldPositionId != positionId)
            {
                log.Debug("释放旧的从站设备位置");
                ServerClient.CreateRequest("/Position/FreeResource", oldPositionId)
                .Success((_) =>
                {
                    log.Debug("成功释放旧的从站设备位置");
                })
                .Error((Exception ex) =>
                {
                    throw new Exception("无法释放旧的从站设备位置", ex);
                })
                .Request();


                log.Debug("分配新的从站设备位置");
                var allocReqParam = new JObject();
                allocReqParam["ResourceId"] = positionId;
                allocReqParam["DataId"] = deviceId;

                ServerClient.CreateRequest("/Position/AllocResource", allocReqParam)
                .Success((_) =>
                {
                    log.Debug("成功分配新的从站设备位置");
                })
                .Error((Exception ex) =>
                {
                    throw new Exception("无法分配新的从站设备位置", ex);
                })
                .Request();

                // Kept so that a failed config update can fall back to regenerating the automatic
                // configuration under the new names.
                isPositionChanged = true;
            }

            log.Debug("调用内存管理器模块获取输入内存分组指针");
            string iMPointerId = null;
            var getIMPointerParam = new JObject();
            getIMPointerParam["ParentId"] = parentId;
            getIMPointerParam["DataId"] = deviceId;
            getIMPointerParam["StorageArea"] = "I";
            getIMPointerParam["PointerType"] = "DP";
            // Unlike AddDevice, lookup errors here are only logged. The id check that follows
            // turns a missing pointer into a NullReferenceException that carries the device id.
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", getIMPointerParam)
            .Success((iMPointerObject) =>
            {
                log.Debug("内存管理器模块成功获取输入内存分组指针");
                var iMPointerJToken = iMPointerObject as JToken;
                iMPointerId = iMPointerJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "内存管理器模块未能成功获取输入内存分组指针");
            })
            .Request();

            // Catches both a failed request and a result without an Id, since either leaves
            // iMPointerId null or empty.
            if (iMPointerId == null || iMPointerId.Length < 1)
            {
                throw new NullReferenceException("无法获取CM720设备的输入内存分组指针：DeviceId[" + deviceId + "]");
            }

            log.Debug("调用内存管理器模块获取输入内存分组");
            string iMBlockId = null;
            var getIMBlockParam = new JObject();
            getIMBlockParam["DataId"] = iMPointerId;
            getIMBlockParam["StorageArea"] = "I";
            getIMBlockParam["Category"] = "DP";
            // A failure here leaves iMBlockId null, and that null is passed on to UpdateConfig as
            // ParentIMBlockId.
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getIMBlockParam)
            .Success((iMBlockObject) =>
            {
                log.Debug("内存管理器模块成功获取输入内存分组");
                var iMBlockJToken = iMBlockObject as JToken;
                iMBlockId = iMBlockJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                //如果获取不到输入分组指针，那么获取分组指针将失败
                //但获取分组指针并非必要步骤，因此不显示此错误信息
                log.Error(ex, "内存管理器模块未能成功获取输入内存分组");
            })
            .Request();

            log.Debug("调用内存管理器模块获取输出内存分组指针");
            string qMPointerId = null;
            var getQMPointerParam = new JObject();
            getQMPointerParam["ParentId"] = parentId;
            getQMPointerParam["DataId"] = deviceId;
            getQMPointerParam["StorageArea"] = "Q";
            getQMPointerParam["PointerType"] = "DP";
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", getQMPointerParam)
            .Success((qMPointerObject) =>
            {
                log.Debug("内存管理器模块成功获取输出内存分组指针");
                var qMPointerJToken = qMPointerObject as JToken;
                qMPointerId = qMPointerJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "内存管理器模块未能成功获取输出内存分组指针");
            })
            .Request();

            // Applies the same guard to the "Q" pointer, again reporting the device id.
            if (qMPointerId == null || qMPointerId.Length < 1)
            {
                throw new NullReferenceException("无法获取CM720设备的输出内存分组指针：DeviceId[" + deviceId + "]");
            }

            log.Debug("调用内存管理器模块获取输出内存分组");
            string qMBlockId = null;
            var getQMBlockParam = new JObject();
            getQMBlockParam["DataId"] = qMPointerId;
            getQMBlockParam["StorageArea"] = "Q";
            getQMBlockParam["Category"] = "DP";
            // As with the "I" group, a failed lookup leaves qMBlockId null for UpdateConfig.
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getQMBlockParam)
            .Success((qMBlockObject) =>
            {
                log.Debug("内存管理器模块成功获取输出内存分组");
                var qMBlockJToken = qMBlockObject as JToken;
                qMBlockId = qMBlockJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                //如果获取不到输出分组，那么获取分组将失败
                //但获取分组并非必要步骤，因此不显示此错误信息
                log.Error(ex, "内存管理器模块未能成功获取输出内存分组");
            })
            .Request();

            // Matches AddDevice's payload except that ConfigTemplateName is not sent.
            var dpParam = new JObject();
            dpParam["ParentId"] = parentId;
            dpParam["DeviceId"] = deviceId;
            dpParam["ParentIMBlockId"] = iMBlockId;
            dpParam["ParentQMBlockId"] = qMBlockId;
            dpParam["ParentGGroupName"] = gGroupName;
            dpParam["ParentGVariableName"] = gVariableName;
            dpParam["ParentDescription"] = description;
            dpParam["ConfigTemplateId"] = cfgId;

            // UpdateConfig reports success as a bool. When it returns false and the slot changed,
            // FlushConfig is called with the new names but without block ids or template id. When
            // it returns false and the slot is unchanged, nothing more is done.
            if (!DPConfigService.UpdateConfig(dpParam))
            {
                if (isPositionChanged)
                {
                    //如果返回配置模块修改配置不成功，那么具有低优先级的自动生成的配置就不会被修改
                    //因为位置发生了改变，所以将自动生成配置覆盖修改
                    var flushParam = new JObject();
                    flushParam["ParentId"] = parentId;
                    flushParam["DeviceId"] = deviceId;
                    flushParam["ParentGGroupName"] = gGroupName;
                    flushParam["ParentGVariableName"] = gVariableName;
                    flushParam["ParentDescription"] = description;
                    DPConfigService.FlushConfig(flushParam);
                }
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除从站设备
        /// </summary>
        /// <param name="param">从站设备参数</param>
        public void DeleteDevice(JToken param)
        {
            // Removes what AddDevice set up, in this order: the slot, the pointer and group
            // lookups, the DP configuration, the pointers, the network entries, and the record
            // itself last.
            log.Debug("删除CM720从站设备...");

            // Both Id and ParentId come from param. ParentId scopes the slot and pointer lookups.
            var deviceId = param.Value<string>("Id");
            var parentId = param.Value<string>("ParentId");

            log.Debug("获取从站设备的位置");
            string positionId = null;

            var getPositionParam = new JObject();
            getPositionParam["ParentId"] = parentId;
            getPositionParam["Category"] = "Slave";
            getPositionParam["DataId"] = deviceId;
            ServerClient.CreateRequest("/Position/GetResourceByDataId", getPositionParam)
            .Success((positionObject) =>
            {
                log.Debug("成功获取从站设备的位置");
                var positionJToken = positionObject as JToken;
                positionId = positionJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站设备的位置", ex);
            })
            .Request();

            log.Debug("释放从站设备位置");
            // The slot is freed as soon as it is found, before any memory lookup. Every request
            // sent directly from this method throws on failure, while the network-entry helpers
            // only log.
            ServerClient.CreateRequest("/Position/FreeResource", positionId)
            .Success((_) =>
            {
                log.Debug("成功释放从站设备位置");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法释放从站设备位置");
            })
            .Request();

            log.Debug("获取从站设备的输入内存分组指针");
            string iMPointerId = null;
            var getIMPointerParam = new JObject();
            getIMPointerParam["ParentId"] = parentId;
            getIMPointerParam["StorageArea"] = "I";
            getIMPointerParam["PointerType"] = "DP";
            getIMPointerParam["DataId"] = deviceId;

            // Each pointer is found through the DataId binding that AllocPointer made. Each group
            // is then found through its pointer id, so the groups can only be looked up once the
            // pointer ids are known.
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", getIMPointerParam)
            .Success((mPointerObject) =>
            {
                log.Debug("成功获取从站设备的输入内存分组指针");
                var mPointerJToken = mPointerObject as JToken;
                iMPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站设备的输入内存分组指针", ex);
            })
            .Request();

            log.Debug("获取从站设备的输入内存分组");
            string iMBlockId = null;
            var getIMBlockParam = new JObject();
            getIMBlockParam["DataId"] = iMPointerId;
            getIMBlockParam["StorageArea"] = "I";
            getIMBlockParam["Category"] = "DP";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getIMBlockParam)
            .Success((mBlockObject) =>
            {
                log.Debug("成功获取从站设备的输入内存分组");
                var mBlockJToken = mBlockObject as JToken;
                iMBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站设备的输入内存分组", ex);
            })
            .Request();

            log.Debug("获取从站设备的输出内存分组指针");
            string qMPointerId = null;
            var getQMPointerParam = new JObject();
            getQMPointerParam["ParentId"] = parentId;
            getQMPointerParam["StorageArea"] = "Q";
            getQMPointerParam["PointerType"] = "DP";
            getQMPointerParam["DataId"] = deviceId;
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", getQMPointerParam)
            .Success((mPointerObject) =>
            {
                log.Debug("成功获取从站设备的输出内存分组指针");
                var mPointerJToken = mPointerObject as JToken;
                qMPointerId = mPointerJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站设备的输出内存分组指针", ex);
            })
            .Request();

            log.Debug("获取从站设备的输出内存分组");
            string qMBlockId = null;
            var getQMBlockParam = new JObject();
            getQMBlockParam["DataId"] = qMPointerId;
            getQMBlockParam["StorageArea"] = "Q";
            getQMBlockParam["Category"] = "DP";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getQMBlockParam)
            .Success((mBlockObject) =>
            {
                log.Debug("成功获取从站设备的输出内存分组");
                var mBlockJToken = mBlockObject as JToken;
                qMBlockId = mBlockJToken.Value<string>("Id");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法获取从站设备的输出内存分组", ex);
            })
            .Request();

            // Configuration removal comes before the pointers are freed. The group ids passed here
            // were looked up while the pointers were still bound to the device.
            var dpParam = new JObject();
            dpParam["ParentId"] = parentId;
            dpParam["DeviceId"] = deviceId;
            dpParam["ParentIMBlockId"] = iMBlockId;
            dpParam["ParentQMBlockId"] = qMBlockId;

            DPConfigService.DeleteConfig(dpParam);

            log.Debug("释放从站设备的输入内存分组指针");
            // FreePointer takes the bare pointer id string rather than a JObject.
            ServerClient.CreateRequest("/TMMM/FreePointer", iMPointerId)
            .Success((_) =>
            {
                log.Debug("成功释放从站设备的输入内存分组指针");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法释放从站设备的输入内存分组指针", ex);
            })
            .Request();

            log.Debug("释放从站设备的输出内存分组指针");
            ServerClient.CreateRequest("/TMMM/FreePointer", qMPointerId)
            .Success((_) =>
            {
                log.Debug("成功释放从站设备的输出内存分组指针");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("无法释放从站设备的输出内存分组指针", ex);
            })
            .Request();

            // Runs while deviceId is still the parent key of the network entries, before the
            // record itself is removed.
            DeleteETHList(deviceId);

            log.Debug("调用数据库模块删除从站设备");
            // The record goes last, after the slot, pointers, configuration and network entries
            // keyed to deviceId have been released.
            ServerClient.CreateRequest("/Slave/DeleteDevice", deviceId)
            .Success((_) =>
            {
                log.Debug("数据库模块成功删除从站设备");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功删除从站设备", ex);
            })
            .Request();

            log.Debug("删除完成");
        }

        // ethJArray must be non-null. Each entry is added under the same ParentId, and the ids
        // that AddETH returns are not kept.
        private void AddETHList(JToken param, JArray ethJArray)
        {
            log.Debug("添加CM720从站设备的网络配置列表...");

            foreach (var ethJToken in ethJArray)
            {
                AddETH(param, ethJToken);
            }
            log.Debug("添加完成");
        }

        // Reads the entry's fields and fills in a default name. It stores the entry under param's
        // ParentId and returns the new id from the Success result, or null if that result is not a
        // string.
        private string AddETH(JToken param, JToken ethJToken)
        {
            log.Debug("添加CM720从站设备的网络配置...");

            string ethId = null;

            //获取结构化节点参数
            var parentId = param.Value<string>("ParentId");
            var name = ethJToken.Value<string>("Name");
            var path = ethJToken.Value<string>("Path");
            var ip = ethJToken.Value<string>("IPAddress");
            var enable = ethJToken.Value<bool>("Enable");
            var orderNumber = ethJToken.Value<int>("OrderNumber");

            // The default name is one-based from OrderNumber: 0 gives "ip1", and 2 gives "ip3". A
            // missing OrderNumber reads as 0, so it also gives "ip1".
            if (name == null || name.Length < 1)
            {
                name = "ip" + ((orderNumber + 1).ToString());
            }

            log.Debug("调用数据库模块添加网络配置");
            var reqParamAdd = new JObject();
            reqParamAdd["ParentId"] = parentId;
            reqParamAdd["Name"] = name;
            reqParamAdd["Path"] = path;
            reqParamAdd["IPAddress"] = ip;
            reqParamAdd["Enable"] = enable;
            reqParamAdd["OrderNumber"] = orderNumber;

            // Enable is sent as read, and in Newtonsoft.Json a missing Enable reads as false.
            ServerClient.CreateRequest("/ETHProtocol/AddProtocol", reqParamAdd)
            .Success((ethIdObject) =>
            {
                log.Debug("数据库模块成功添加网络配置");
                ethId = ethIdObject as string;
            })
            .Error((Exception ex) =>
            {
                throw new Exception("数据库模块无法添加添加网络配置", ex);
            })
            .Request();

            log.Debug("添加完成");

            return ethId;
        }

        // Entries are updated one at a time in list order. A null ethJArray makes the foreach
        // throw NullReferenceException.
        private void UpdateETHList(JArray ethJArray)
        {
            log.Debug("修改CM720从站设备的网络配置列表...");

            foreach (var ethJToken in ethJArray)
            {
                UpdateETH(ethJToken);
            }
            log.Debug("修改完成");
        }
        private void UpdateETH(JToken ethJToken)
        {
            log.Debug("修改CM720从站设备的网络配置...");

            //获取结构化节点参数
            var id = ethJToken.Value<string>("Id");
            // Each entry must carry the Id of a stored entry, sent as ProtocolId. Only its
            // IPAddress changes, so its name, path, enable flag and order stay as stored.
            var ip = ethJToken.Value<string>("IPAddress");

            log.Debug("调用数据库模块修改网络配置");
            var reqParamUpdate = new JObject();
            reqParamUpdate["ProtocolId"] = id;
            reqParamUpdate["IPAddress"] = ip;

            ServerClient.CreateRequest("/ETHProtocol/UpdateIPAddress", reqParamUpdate)
            .Success((_) =>
            {
                log.Debug("数据库模块成功修改网络配置");
            })
            .Error((Exception ex) =>
            {
                throw new Exception("数据库模块未能成功修改网络配置", ex);
            })
            .Request();

            log.Debug("修改完成");
        }
        // param is the device id, used as the key when listing that device's network entries.
        private void DeleteETHList(string param)
        {
            log.Debug("删除CM720从站设备的网络配置列表...");

            log.Debug("调用数据库模块获取网络配置列表");
            JArray ethJArray = null;
            ServerClient.CreateRequest("/ETHProtocol/GetProtocolList", param)
            .Success((ethListObject) =>
            {
                log.Debug("数据库模块成功获取网络配置列表");
                ethJArray = ethListObject as JArray;
            })
            .Error((Exception ex) =>
            {
                // A listing failure is only logged. ethJArray stays null, so no entry is deleted
                // and the device deletion goes on.
                log.Error(ex, "数据库模块未能成功获取网络配置列表");
            })
            .Request();

            // Also skips a result that is not a JArray, because the as-cast gives null for it.
            if (ethJArray != null && ethJArray.Count > 0)
            {
                foreach (var ethJToken in ethJArray)
                {
                    DeleteETH(ethJToken);
                }
            }

            log.Debug("删除完成");
        }

        // Deletes one entry by its Id. Failures are only logged, not rethrown from the Error
        // callback.
        private void DeleteETH(JToken ethJToken)
        {
            log.Debug("删除CM720从站设备的网络配置...");

            //获取结构化节点参数
            var id = ethJToken.Value<string>("Id");

            log.Debug("调用数据库模块删除网络配置");
            ServerClient.CreateRequest("/ETHProtocol/DeleteProtocol", id)
            .Success((_) =>
            {
                log.Debug("数据库模块成功删除网络配置");
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除网络配置");
            })
            .Request();

            log.Debug("删除完成");
        }

    }
}
