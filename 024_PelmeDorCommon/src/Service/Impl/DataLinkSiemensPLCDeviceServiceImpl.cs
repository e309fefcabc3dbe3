/*
 * Builds and tears down Siemens PLC device records by sending requests through the injected event
 * server client to database routes (/PLC/...), memory group routes (/TMMM/...) and global variable
 * group routes (/CALVOMEX/...), and by handing each device's children to the injected storage
 * area, variable group and variable services. Adding works top down: the device row is created
 * first, and its returned id then keys a new memory group and global variable group, after which
 * the storage areas and variable groups are added under that id. Deleting works bottom up:
 * variables, variable groups and storage areas are removed by device id before the device's own
 * global group, memory group and row. Each request reports through Success and Error callbacks
 * that set a local variable, and the code reads that variable right after Request() returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据连接-西门子PLC设备服务实现
    /// </summary>
    [AppService(Name = "DataLinkSiemensPLCDeviceService", Type = typeof(IDataLinkSiemensPLCDeviceService))]
    public class DataLinkSiemensPLCDeviceServiceImpl : IDataLinkSiemensPLCDeviceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端通信客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据连接-西门子PLC存储区域服务
        /// </summary>
        [AppResource("DataLinkSiemensPLCStorageAreaService")]
        public IDataLinkSiemensPLCStorageAreaService AreaService;
        /// <summary>
        /// 数据连接-西门子PLC变量分组服务
        /// </summary>
        [AppResource("DataLinkSiemensPLCVariableGroupService")]
        public IDataLinkSiemensPLCVariableGroupService GroupService;
        /// <summary>
        /// 数据连接-西门子PLC变量服务
        /// </summary>
        [AppResource("DataLinkSiemensPLCVariableService")]
        public IDataLinkSiemensPLCVariableService VariableService;

        /// <summary>
        /// 添加西门子PLC设备列表
        /// </summary>
        /// <param name="addDeviceListParam">添加设备列表参数</param>
        /// <param name="deviceJArray">设备列表</param>
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            // The parent values are resolved once for the whole batch. Every device is then passed
            // a non-empty ParentMBlockId, so AddDevice skips its own memory group lookup instead
            // of repeating it per device.
            log.Debug("添加西门子PLC设备列表...");
            // 解析参数
            string parentId = addDeviceListParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceListParam.Value<string>("ParentMBlockId");
            string brand = addDeviceListParam.Value<string>("Brand");
            string deviceType = addDeviceListParam.Value<string>("DeviceType");
            string createTime = addDeviceListParam.Value<string>("CreateTime");

            // 如果参数有异常则提供默认值
            if (brand == null || brand.Length < 1) { brand = "Siemens"; } // 默认为Siemens
            // 如果内存分组为空则从内存管理模块获取
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                // The parent's memory group is keyed by the parent id plus the same StorageArea
                // and Category pair that AddDevice and DeleteDevice use for a device's own memory
                // group.
                log.Debug("调用内存管理模块获取PLC设备的父项内存分组");
                // 获取PLC设备的父项内存分组
                JToken parentMBlockJToken = null;
                JToken paramJToken = new JObject();
                paramJToken["DataId"] = parentId;
                paramJToken["StorageArea"] = "M3";
                paramJToken["Category"] = "PLC";
                // The Error callback only logs. A failed request leaves parentMBlockJToken null,
                // and the check after Request() turns that into a NullReferenceException, so no
                // device is added without a parent memory group.
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", paramJToken)
                    .Success(parentMBlockObject =>
                    {
                        log.Debug("内存管理模块成功获取PLC设备的父项内存分组");
                        parentMBlockJToken = parentMBlockObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PLC设备的父项内存分组");
                    })
                    .Request();
                if (parentMBlockJToken == null) { throw new NullReferenceException("无法获取PLC设备父项的内存分组"); }
                // Only the group's Id is kept; it becomes the ParentId of each device's new memory
                // group.
                parentMBlockId = parentMBlockJToken.Value<string>("Id");
            }
            // An empty CreateTime is filled once for the batch. Every device in the list then
            // shares the same 17-character timestamp (year through milliseconds) rather than each
            // reading the clock in AddDevice.
            if (createTime == null || createTime.Length < 1) { createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff"); }
            // Brand, DeviceType and CreateTime reach every device unchanged, while the per-device
            // fields come from deviceJArray.
            JToken deviceListParam = new JObject();
            deviceListParam["ParentId"] = parentId;
            deviceListParam["ParentMBlockId"] = parentMBlockId;
            deviceListParam["Brand"] = brand;
            deviceListParam["DeviceType"] = deviceType;
            deviceListParam["CreateTime"] = createTime;

            // 添加西门子PLC设备列表
            int orderNumber = 0; // 顺序号
            // Order numbers follow array position from 0, so three devices get 0, 1 and 2. The
            // number is written into the caller's own tokens and overwrites any OrderNumber they
            // carried. Each AddDevice call gets a separate deep copy of the shared parameters.
            foreach (JToken deviceJToken in deviceJArray)
            {
                // 设置顺序号，并且顺序号加一
                deviceJToken["OrderNumber"] = orderNumber; orderNumber++;
                // 添加西门子PLC设备
                AddDevice(deviceListParam.DeepClone(), deviceJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加西门子PLC设备
        /// </summary>
        /// <param name="addDeviceParam">添加设备参数</param>
        /// <param name="deviceJToken">设备，输入属性设备名称(Name)，从机号(SlaveId)，超时时间(Timeout)，排列顺序号(OrderNumber)，描述(Description)</param>
        /// <returns>设备ID</returns>
        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            // The parameter defaults are repeated here so that a direct call with an empty Brand,
            // ParentMBlockId or CreateTime behaves like a call from AddDeviceList.
            log.Debug("添加西门子PLC设备...");
            // 解析参数
            string parentId = addDeviceParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceParam.Value<string>("ParentMBlockId");
            string brand = addDeviceParam.Value<string>("Brand");
            string deviceType = addDeviceParam.Value<string>("DeviceType");
            string createTime = addDeviceParam.Value<string>("CreateTime");

            // 如果参数有异常则提供默认值
            if (brand == null || brand.Length < 1) { brand = "Siemens"; } // 默认为Siemens
            // 如果内存分组为空则从内存管理模块获取
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                // This is the same lookup as in AddDeviceList; it runs only when the caller passed
                // no ParentMBlockId.
                log.Debug("调用内存管理模块获取PLC设备的父项内存分组");
                // 获取PLC设备的父项内存分组
                JToken parentMBlockJToken = null;
                JToken paramJToken = new JObject();
                paramJToken["DataId"] = parentId;
                paramJToken["StorageArea"] = "M3";
                paramJToken["Category"] = "PLC";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", paramJToken)
                    .Success(parentMBlockObject =>
                    {
                        log.Debug("内存管理模块成功获取PLC设备的父项内存分组");
                        parentMBlockJToken = parentMBlockObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PLC设备的父项内存分组");
                    })
                    .Request();
                if (parentMBlockJToken == null) { throw new NullReferenceException("无法获取PLC设备父项的内存分组"); }
                parentMBlockId = parentMBlockJToken.Value<string>("Id");
            }
            // Name, SlaveId, Timeout and Description are read as strings and passed on without
            // checks or conversion; a missing key sends null.
            string name = deviceJToken.Value<string>("Name");
            string slaveId = deviceJToken.Value<string>("SlaveId");
            string timeout = deviceJToken.Value<string>("Timeout");
            // AddDeviceList sets this value from the array position before calling here.
            int orderNumber = deviceJToken.Value<int>("OrderNumber"); // 自动添加
            string description = deviceJToken.Value<string>("Description");
            // The 'as' cast gives null when VariableGroupList is absent or is not an array, which
            // skips the variable group step further down.
            JArray variableGroupList = deviceJToken["VariableGroupList"] as JArray;
            // On a direct call the device takes its own timestamp here; from AddDeviceList it
            // arrives already filled.
            if (createTime == null || createTime.Length < 1) { createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff"); }

            log.Debug("调用数据库模块添加PLC设备");
            // 添加西门子PLC设备
            string deviceId = null;
            // The device row must come first because its returned id keys every later step: the
            // memory group's DataId, the global variable group's DataId, and the ParentId of the
            // areas and variable groups.
            JToken deviceParam = new JObject();
            deviceParam["ParentId"] = parentId;
            deviceParam["Name"] = name;
            deviceParam["Brand"] = brand;
            deviceParam["DeviceType"] = deviceType;
            deviceParam["SlaveId"] = slaveId;
            deviceParam["Timeout"] = timeout;
            deviceParam["CreateTime"] = createTime;
            deviceParam["OrderNumber"] = orderNumber;
            deviceParam["Description"] = description;
            ServerClient.CreateRequest("/PLC/AddDevice", deviceParam)
                .Success(deviceIdObject =>
                {
                    log.Debug("数据库模块成功添加PLC设备");
                    deviceId = deviceIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC设备");
                })
                .Request();
            // A null or empty id, whether from a failed request or a reply that is not a string,
            // throws before any memory or global group is created.
            if (deviceId == null || deviceId.Length < 1) { throw new NullReferenceException("无法添加PLC设备"); }

            log.Debug("调用内存管理模块添加PLC设备的内存分组");
            // 添加PLC设备的内存分组
            string mBlockId = null;
            // The device's memory group is appended under the parent's memory group. The Size and
            // MinSize values sent here are the same ones AddArea sends for each area's group.
            JToken mBlockParam = new JObject();
            mBlockParam["ParentId"] = parentMBlockId;
            mBlockParam["DataId"] = deviceId;
            mBlockParam["StorageArea"] = "M3";
            mBlockParam["Category"] = "PLC";
            mBlockParam["Size"] = 8;
            mBlockParam["MinSize"] = 8;
            ServerClient.CreateRequest("/TMMM/AppendGroup", mBlockParam)
                .Success(mBlockIdObject =>
                {
                    log.Debug("内存管理模块成功添加PLC设备的内存分组");
                    mBlockId = mBlockIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC设备的内存分组");
                })
                .Request();
            // The returned memory group id becomes ParentMBlockId for the storage areas, so an
            // empty result throws before any area is added.
            if (mBlockId == null || mBlockId.Length < 1) { throw new NullReferenceException("无法添加西门子PLC设备的内存分组"); }

            log.Debug("调用全局变量管理模块添加PLC设备的全局变量分组");
            // 添加PLC设备的全局变量分组
            JToken gGroupParam = new JObject();
            gGroupParam["DataId"] = deviceId;
            gGroupParam["Name"] = name;
            gGroupParam["Category"] = "PLC";
            gGroupParam["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", gGroupParam)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功添加PLC设备的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功添加PLC设备的全局变量分组");
                })
                .Request();

            // 作为下级列表
            // 添加 存储区域列表
            JToken areaListParam = new JObject();
            // AddAreaList is called for every added device, under the device id and the device's
            // new memory group id.
            areaListParam["ParentId"] = deviceId;
            areaListParam["ParentMBlockId"] = mBlockId;
            AreaService.AddAreaList(areaListParam);

            // 添加 变量分组列表
            if (variableGroupList != null && variableGroupList.Count > 0)
            {
                // Variable groups are added only when the input carried a non-empty
                // VariableGroupList.
                JToken variableGroupListParam = new JObject();
                variableGroupListParam["ParentId"] = deviceId;
                // The global variable group takes the device id as its key, matching the DataId
                // given to /CALVOMEX/AddGroup above.
                variableGroupListParam["GGroupId"] = deviceId;
                variableGroupListParam["GGroupName"] = name;
                GroupService.AddGroupList(variableGroupListParam, variableGroupList);
            }

            log.Debug("添加完成");
            // The id comes from /PLC/AddDevice; AddDeviceList does not use it.
            return deviceId;
        }

        /// <summary>
        /// 修改西门子PLC设备
        /// </summary>
        /// <param name="param">修改设备参数，输入属性设备ID(DeviceId)，设备名称(Name)，从机号(SlaveId)，超时时间(Timeout)，描述(Description)</param>
        public void UpdateDevice(JToken param)
        {
            // The device id is accepted under either DeviceId or Id, and DeviceId wins when it is
            // non-empty.
            log.Debug("修改西门子PLC设备...");
            // 解析参数
            string deviceId = param.Value<string>("DeviceId");
            string name = param.Value<string>("Name");
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            string description = param.Value<string>("Description");
            // 如果参数有异常则提供默认值
            if (deviceId == null || deviceId.Length < 1) { deviceId = param.Value<string>("Id"); }

            // The global variable group is fetched before any change is made. A device without one
            // throws here, and neither the row nor the group is updated.
            log.Debug("调用全局变量分组模块获取PLC设备的全局变量分组");
            // 获取PLC设备的全局变量分组
            JToken gGroupJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", deviceId)
                .Success(gGroupObject =>
                {
                    log.Debug("全局变量分组模块成功获取PLC设备的全局变量分组");
                    gGroupJToken = gGroupObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量分组模块未能成功获取PLC设备的全局变量分组");
                })
                .Request();
            if (gGroupJToken == null) { throw new NullReferenceException("无法获取PLC设备的全局变量分组"); }

            log.Debug("调用数据库模块修改PLC设备");
            // 修改西门子PLC设备
            JToken deviceParam = new JObject();
            deviceParam["DeviceId"] = deviceId;
            deviceParam["Name"] = name;
            deviceParam["SlaveId"] = slaveId;
            deviceParam["Timeout"] = timeout;
            deviceParam["Description"] = description;
            ServerClient.CreateRequest("/PLC/UpdateDevice", deviceParam)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改PLC设备");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改PLC设备");
                })
                .Request();

            log.Debug("调用全局变量管理模块修改PLC设备的全局变量分组");
            // 修改PLC设备的全局变量分组
            JToken gGroupParam = gGroupJToken.DeepClone();
            gGroupParam["Name"] = name;
            gGroupParam["Description"] = description;
            ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", gGroupParam)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功修改PLC设备的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改PLC设备的全局变量分组");
                })
                .Request();

            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除西门子PLC设备列表
        /// </summary>
        /// <param name="param">查询设备列表参数，父项ID</param>
        public void DeleteDeviceList(string param)
        {
            // param goes straight to /PLC/GetDeviceList as the parent id. A failed or empty query
            // deletes nothing and does not throw.
            log.Debug("删除西门子PLC设备列表...");
            // 查询西门子PLC设备列表
            log.Debug("调用数据库模块获取需要删除的西门子PLC设备列表");
            JArray deviceJArray = null;
            ServerClient.CreateRequest("/PLC/GetDeviceList", param)
                .Success(deviceListObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的西门子PLC设备列表");
                    deviceJArray = deviceListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的西门子PLC设备列表");
                })
                .Request();
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                // 逐个删除西门子PLC设备
                foreach (JToken deviceJToken in deviceJArray)
                {
                    // Each device goes through DeleteDeviceNM, which sends no /TMMM request, so
                    // this path never throws for a missing device memory group.
                    DeleteDeviceNM(deviceJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除西门子PLC设备
        /// </summary>
        /// <param name="param">设备ID</param>
        public void DeleteDevice(string param)
        {
            // The full device record is loaded by id and handed to the JToken overload, which
            // reads only its Id.
            log.Debug("删除西门子PLC设备...");
            // 查询PLC设备
            log.Debug("调用数据库模块获取需要删除的PLC设备");
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/PLC/GetDevice", param)
                .Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Debug("数据库模块未能成功获取需要删除的PLC设备");
                })
                .Request();
            // When no device comes back, this throws before any deletion starts.
            if (deviceJToken == null) { throw new NullReferenceException("无法获取需要删除的PLC设备"); }
            // 删除西门子PLC设备
            DeleteDevice(deviceJToken);

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除西门子PLC设备，不单独删除内存分组（用于父上级删除时联动）
        /// </summary>
        /// <param name="param">设备</param>
        public void DeleteDeviceNM(JToken param)
        {
            // The device's children are removed by device id, then its global variable group, and
            // last its row. Unlike DeleteDevice(JToken), this variant makes no memory group
            // request.
            log.Debug("删除西门子PLC设备...");
            // 解析参数
            string deviceId = param.Value<string>("Id");
            // 删除数据项
            VariableService.DeleteVariableList(deviceId);
            // 删除变量分组
            GroupService.DeleteGroupList(deviceId);
            // 删除存储区域
            AreaService.DeleteAreaList(deviceId);

            // Failures in the two requests below are only logged, so the method returns normally
            // even when the group or the row is still there.
            log.Debug("调用全局变量管理模块删除PLC设备的全局变量分组");
            // 删除PLC设备的全局变量分组
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功删除PLC设备的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除PLC设备的全局变量分组");
                })
                .Request();

            log.Debug("调用数据库模块删除PLC设备");
            // 删除西门子PLC设备
            ServerClient.CreateRequest("/PLC/DeleteDevice", deviceId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PLC设备");
                })
                .Error(ex =>
                {
                    log.Debug("数据库模块未能成功删除PLC设备");
                })
                .Request();

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除西门子PLC设备
        /// </summary>
        /// <param name="param">设备</param>
        public void DeleteDevice(JToken param)
        {
            // The order matches DeleteDeviceNM, except that the device's own memory group is
            // looked up and removed between the global group and the row.
            log.Debug("删除西门子PLC设备...");
            // 解析参数
            string deviceId = param.Value<string>("Id");
            // 删除数据项
            VariableService.DeleteVariableList(deviceId);
            // 删除变量分组
            GroupService.DeleteGroupList(deviceId);
            // 删除存储区域
            AreaService.DeleteAreaList(deviceId);

            // The memory group is found by the same DataId, StorageArea and Category key that
            // AddDevice used to append it. The lookup runs after the child deletions above; if it
            // finds nothing, the method throws here and the global group, memory group and row
            // requests are never sent.
            log.Debug("调用内存管理模块获取PLC设备的内存分组");
            // 获取PLC设备的内存分组
            JToken mBlockJToken = null;
            JToken mBlockParam = new JObject();
            mBlockParam["DataId"] = deviceId;
            mBlockParam["StorageArea"] = "M3";
            mBlockParam["Category"] = "PLC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", mBlockParam)
                .Success(mBlockObject =>
                {
                    log.Debug("内存管理模块成功获取PLC设备的内存分组");
                    mBlockJToken = mBlockObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC设备的内存分组");
                })
                .Request();
            if (mBlockJToken == null) { throw new NullReferenceException("无法获取PLC设备的内存分组"); }
            string mBlockId = mBlockJToken.Value<string>("Id");

            log.Debug("调用全局变量管理模块删除PLC设备的全局变量分组");
            // 删除PLC设备的全局变量分组
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功删除PLC设备的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除PLC设备的全局变量分组");
                })
                .Request();

            log.Debug("调用内存管理模块删除PLC设备的内存分组");
            // 删除PLC设备的内存分组
            ServerClient.CreateRequest("/TMMM/DeleteGroup", mBlockId)
                .Success(_ =>
                {
                    log.Debug("内存管理模块删除删除PLC设备的内存分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功删除PLC设备的内存分组");
                })
                .Request();

            log.Debug("调用数据库模块删除PLC设备");
            // 删除西门子PLC设备
            ServerClient.CreateRequest("/PLC/DeleteDevice", deviceId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PLC设备");
                })
                .Error(ex =>
                {
                    log.Debug("数据库模块未能成功删除PLC设备");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
