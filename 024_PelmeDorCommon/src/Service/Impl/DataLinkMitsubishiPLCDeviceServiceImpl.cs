/*
 * Creates, updates and deletes Mitsubishi PLC devices by chaining requests over ServerClient to a
 * database module (/PLC/...), a memory management module (/TMMM/...) and a global variable module
 * (/CALVOMEX/...), and hands the device's child records to the storage-area, variable-group and
 * variable services. Adding writes the database row first, because the id it returns becomes the
 * DataId of the device's memory group and global variable group and the ParentId of its storage
 * areas and variable groups. Deleting runs the other way: variables, variable groups and storage
 * areas go first, then the groups keyed by the device id, and the database row last. Each request
 * stores its result in a local variable from its Success callback, and the code reads that
 * variable after Request() returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMitsubishiPLCDeviceService", Type = typeof(IDataLinkMitsubishiPLCDeviceService))]
    public class DataLinkMitsubishiPLCDeviceServiceImpl : IDataLinkMitsubishiPLCDeviceService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();//获取日志对象

        #region 对象

        /// <summary>
        /// Every call to another module in this class goes through this client, while the three
        /// services below own the device's child records.
        /// </summary>
        [AppResource]
        //事件服务器客户端
        public IEventServerClient ServerClient;

        [AppResource("DataLinkMitsubishiPLCStorageAreaService")]
        //三菱PLC存储区域业务逻辑对象
        public IDataLinkMitsubishiPLCStorageAreaService AreaService;

        [AppResource("DataLinkMitsubishiPLCVariableGroupService")]
        //三菱PLC全局变量分组业务逻辑对象
        public IDataLinkMitsubishiPLCVariableGroupService GroupService;

        [AppResource("DataLinkMitsubishiPLCVariableService")]
        //三菱PLC全局变量业务逻辑对象
        public IDataLinkMitsubishiPLCVariableService VariableService;
        #endregion

        #region 设备服务相关

        #region 添加
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            log.Debug("添加三菱PLC设备列表...");

            // These shared settings are read once, so every device in the list gets the same
            // parent, brand, device type, memory group and creation time.
            string parentId = addDeviceListParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceListParam.Value<string>("ParentMBlockId");
            string brand = addDeviceListParam.Value<string>("Brand");
            string deviceType = addDeviceListParam.Value<string>("DeviceType");
            string createTime = addDeviceListParam.Value<string>("CreateTime");

            //默认的品牌
            if (brand == null || brand.Length < 1)
            {
                brand = "Mitsubishi";
            }

            //没有传父项内存分组,需要从内存管理模块拿数据
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                log.Debug("调用内存管理模块获取PLC设备的父项内存分组");

                JToken parentMBlockJToken = null;

                JToken getMBlockParam = new JObject();
                getMBlockParam["DataId"] = parentId;
                // The memory group is found by the key DataId plus storage area M3 plus category
                // PLC, which is the same key AddDevice uses when it creates a device's group and
                // DeleteDevice uses when it finds one.
                getMBlockParam["StorageArea"] = "M3";
                getMBlockParam["Category"] = "PLC";

                ServerClient.CreateRequest("/TMMM/GetGroupByKey", getMBlockParam)
                    .Success((parentMBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取PLC设备的父项内存分组");

                        parentMBlockJToken = parentMBlockObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PLC设备的父项内存分组");
                    })
                    .Request();

                // parentMBlockJToken stays null unless the Success callback set it by the time
                // Request() returned, so a failed or empty lookup stops the whole list before any
                // device is added.
                if (parentMBlockJToken == null)
                {
                    throw new NullReferenceException("无法获取PLC设备父项的内存分组");
                }

                parentMBlockId = parentMBlockJToken.Value<string>("Id");
            }

            // The format yyyyMMddHHmmssfff gives 17 digits: a four-digit year, then month, day,
            // 24-hour hour, minute, second and milliseconds, each zero-padded, so the values sort
            // in time order as plain text.
            if (createTime == null || createTime.Length < 1)
            {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }

            var addAreaListParam = new JObject();
            addAreaListParam["ParentId"] = parentId;
            addAreaListParam["ParentMBlockId"] = parentMBlockId;
            addAreaListParam["Brand"] = brand;
            addAreaListParam["DeviceType"] = deviceType;
            addAreaListParam["CreateTime"] = createTime;

            // This overwrites OrderNumber on the caller's own device tokens with their position in
            // the array, so three devices get 0, 1 and 2 whatever numbers they carried before.
            int deviceOredr = 0;
            foreach (JToken deviceJToken in deviceJArray)
            {
                deviceJToken["OrderNumber"] = deviceOredr;
                deviceOredr++;

                // Each device gets its own deep copy of the shared parameters, and the device id
                // that AddDevice returns is not used here.
                this.AddDevice(addAreaListParam.DeepClone(), deviceJToken);
            }

            log.Debug("添加完成");
        }

        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            log.Debug("添加三菱PLC设备...");

            string parentId = addDeviceParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceParam.Value<string>("ParentMBlockId");
            string brand = addDeviceParam.Value<string>("Brand");
            string deviceType = addDeviceParam.Value<string>("DeviceType");
            string createTime = addDeviceParam.Value<string>("CreateTime");

            //默认的品牌
            if (brand == null || brand.Length < 1)
            {
                brand = "Mitsubishi";
            }

            //没有传父项内存分组,需要从内存管理模块拿数据
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                log.Debug("调用内存管理模块获取PLC设备的父项内存分组");

                JToken parentMBlockJToken = null;

                JToken getMBlockParam = new JObject();
                getMBlockParam["DataId"] = parentId;
                getMBlockParam["StorageArea"] = "M3";
                getMBlockParam["Category"] = "PLC";

                ServerClient.CreateRequest("/TMMM/GetGroupByKey", getMBlockParam)
                    .Success((parentMBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取PLC设备的父项内存分组");

                        parentMBlockJToken = parentMBlockObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PLC设备的父项内存分组");
                    })
                    .Request();

                if (parentMBlockJToken == null)
                {
                    throw new NullReferenceException("无法获取PLC设备父项的内存分组");
                }

                parentMBlockId = parentMBlockJToken.Value<string>("Id");
            }

            string name = deviceJToken.Value<string>("Name");
            string slaveId = deviceJToken.Value<string>("SlaveId");
            string timeout = deviceJToken.Value<string>("Timeout");
            // OrderNumber comes from the device token, which AddDeviceList fills with the device's
            // position in the list.
            int orderNumber = deviceJToken.Value<int>("OrderNumber");
            string description = deviceJToken.Value<string>("Description");
            // The as cast gives null when VariableGroupList is missing or is not an array, and a
            // null here later skips the variable group step.
            JArray areaJArray = deviceJToken["VariableGroupList"] as JArray;

            if (createTime == null || createTime.Length < 1)
            {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }

            log.Debug("调用数据库模块添加PLC设备");

            string deviceId = null;

            JToken addDeviceParam2 = new JObject();
            addDeviceParam2["ParentId"] = parentId;
            addDeviceParam2["Name"] = name;
            addDeviceParam2["Brand"] = brand;
            addDeviceParam2["DeviceType"] = deviceType;
            addDeviceParam2["SlaveId"] = slaveId;
            addDeviceParam2["Timeout"] = timeout;
            addDeviceParam2["CreateTime"] = createTime;
            addDeviceParam2["OrderNumber"] = orderNumber;
            addDeviceParam2["Description"] = description;

            // The database insert comes first because every later step is keyed by the id it
            // returns. A missing or empty id throws before anything else is created.
            ServerClient.CreateRequest("/PLC/AddDevice", addDeviceParam2)
                .Success((deviceIdObject) =>
                {
                    log.Debug("数据库模块成功添加PLC设备");

                    deviceId = deviceIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC设备");
                })
                .Request();

            if (deviceId == null || deviceId.Length < 1)
            {
                throw new NullReferenceException("无法添加PLC设备");
            }

            log.Debug("调用内存管理模块添加PLC设备的内存分组");

            string memoryBlockId = null;

            JToken appendMBlockParam = new JObject();
            appendMBlockParam["ParentId"] = parentMBlockId;
            appendMBlockParam["DataId"] = deviceId;
            appendMBlockParam["StorageArea"] = "M3";
            appendMBlockParam["Category"] = "PLC";
            // The device's memory group is appended under the parent memory group with DataId set
            // to the new device id, and with Size and MinSize both 8.
            appendMBlockParam["Size"] = 8;
            appendMBlockParam["MinSize"] = 8;

            ServerClient.CreateRequest("/TMMM/AppendGroup", appendMBlockParam)
                .Success((memoryBlockIdObject) =>
                {
                    log.Debug("内存管理模块成功添加PLC设备的内存分组");

                    memoryBlockId = memoryBlockIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC设备的内存分组");
                })
                .Request();

            // A throw here leaves the device row from /PLC/AddDevice in place, because this method
            // removes nothing it has already added.
            if (memoryBlockId == null || memoryBlockId.Length < 1)
            {
                throw new NullReferenceException("无法添加三菱PLC设备的内存分组");
            }

            log.Debug("调用全局变量管理模块添加PLC设备的全局变量分组");

            JToken addGGroupParam = new JObject();
            addGGroupParam["DataId"] = deviceId;
            addGGroupParam["Name"] = name;
            addGGroupParam["Category"] = "PLC";
            addGGroupParam["Description"] = description;
            
            // The global variable group uses the device id as its DataId, which is how
            // UpdateDevice and the delete methods find it again. A failure here is only logged,
            // and adding continues.
            ServerClient.CreateRequest("/CALVOMEX/AddGroup", addGGroupParam)
                .Success((_) =>
                {
                    log.Debug("全局变量管理模块成功添加PLC设备的全局变量分组");

                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功添加PLC设备的全局变量分组");
                })
                .Request();

            JToken addAreaListParam = new JObject();
            addAreaListParam["ParentId"] = deviceId;
            addAreaListParam["ParentMBlockId"] = memoryBlockId;

            // Storage areas are added under the device id and the device's new memory group, so
            // their memory groups nest inside the device's group.
            AreaService.AddAreaList(addAreaListParam);

            if (areaJArray != null && areaJArray.Count > 0)
            {
                JToken addGroupListParam = new JObject();
                addGroupListParam["ParentId"] = deviceId;
                // GGroupId is the device id, which matches the DataId of the global variable group
                // created above, and GGroupName reuses the device name.
                addGroupListParam["GGroupId"] = deviceId;
                addGroupListParam["GGroupName"] = name;

                GroupService.AddGroupList(addGroupListParam, areaJArray);
            }
                
            log.Debug("添加完成");

            return deviceId;
        }
        #endregion

        #region 修改
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改三菱PLC设备...");

            string deviceId = param.Value<string>("DeviceId");
            string name = param.Value<string>("Name");
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            string description = param.Value<string>("Description");

            //没有别名用Id
            if (deviceId == null || deviceId.Length < 1)
            {
                deviceId = param.Value<string>("Id");
            }

            log.Debug("调用全局变量分组模块获取PLC设备的全局变量分组");

            JToken gGroupJToken = null;
            // The global variable group is fetched before any write, so if the group is missing
            // the method throws with nothing changed.
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", deviceId)
                .Success((gGroupObject) =>
                {
                    log.Debug("全局变量分组模块成功获取PLC设备的全局变量分组");

                    gGroupJToken = gGroupObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量分组模块未能成功获取PLC设备的全局变量分组");
                })
                .Request();

            if (gGroupJToken == null)
            {
                throw new NullReferenceException("无法获取PLC设备的全局变量分组");
            }

            log.Debug("调用数据库模块修改PLC设备");

            JToken updateDevice = new JObject();
            updateDevice["DeviceId"] = deviceId;
            updateDevice["Name"] = name;
            updateDevice["SlaveId"] = slaveId;
            updateDevice["Timeout"] = timeout;
            updateDevice["Description"] = description;

            // Failures of this update and of the group update are only logged, so the method can
            // return normally with either change not applied.
            ServerClient.CreateRequest("/PLC/UpdateDevice", updateDevice)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改PLC设备");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功修改PLC设备");
                })
                .Request();

            log.Debug("调用全局变量管理模块修改PLC设备的全局变量分组");

            // Editing a deep copy of the fetched group keeps all its other fields and replaces
            // only Name and Description, so they match the device's new values.
            JToken updateGGroupParam = gGroupJToken.DeepClone();
            updateGGroupParam["Name"] = name;
            updateGGroupParam["Description"] = description;

            ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", updateGGroupParam)
                .Success((_) =>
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
        #endregion

        #region 删除
        public void DeleteDeviceList(string param)
        {
            log.Debug("删除三菱PLC设备列表...");
            log.Debug("调用数据库模块获取需要删除的三菱PLC设备列表");

            var deviceJArray = (JArray)null;
            // param is passed unchanged to /PLC/GetDeviceList. A failed request or an empty list
            // deletes nothing and does not throw.
            ServerClient.CreateRequest("/PLC/GetDeviceList", param)
                .Success((deviceListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的三菱PLC设备列表");

                    deviceJArray = deviceListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的三菱PLC设备列表");
                })
                .Request();

            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (var deviceJToken in deviceJArray)
                {
                     // Unlike DeleteDevice(JToken), DeleteDeviceNM neither looks up nor deletes
                     // the device's memory group.
                     DeleteDeviceNM(deviceJToken);
                }
            }

            log.Debug("删除完成");
        }

        public void DeleteDevice(string param)
        {
            log.Debug("删除三菱PLC设备...");
            log.Debug("调用数据库模块获取需要删除的PLC设备");

            var deviceJToken = (JToken)null;
            // The device record is fetched by param so the JToken overload can read its Id from
            // it. If the fetch fails, the method throws before anything is deleted.
            ServerClient.CreateRequest("/PLC/GetDevice", param)
                .Success((deviceObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC设备");

                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Debug("数据库模块未能成功获取需要删除的PLC设备");
                })
                .Request();

            if (deviceJToken == null)
            {
                throw new NullReferenceException("无法获取需要删除的PLC设备");
            }

            this.DeleteDevice(deviceJToken);

            log.Debug("删除完成");
        }

        public void DeleteDeviceNM(JToken param)
        {
            log.Debug("删除三菱PLC设备...");

            string deviceId = param.Value<string>("Id");

            // Children are removed first, in the order variables, variable groups, then storage
            // areas, each keyed by the device id, before the device's own records.
            VariableService.DeleteVariableList(deviceId);
            GroupService.DeleteGroupList(deviceId);
            AreaService.DeleteAreaList(deviceId);

            log.Debug("调用全局变量管理模块删除PLC设备的全局变量分组");

            // Failures of this delete and of the database delete are only logged, so the method
            // finishes even if either record remains.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                .Success((_) =>
                {
                    log.Debug("全局变量管理模块成功删除PLC设备的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除PLC设备的全局变量分组");
                })
                .Request();

            log.Debug("调用数据库模块删除PLC设备");

            ServerClient.CreateRequest("/PLC/DeleteDevice", deviceId)
                .Success((_) =>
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

        public void DeleteDevice(JToken param)
        {
            log.Debug("删除三菱PLC设备...");

            string deviceId = param.Value<string>("Id");

            // The children are removed in the same order as in DeleteDeviceNM. These deletions run
            // before the memory group lookup below, so a failed lookup throws after the children
            // are already gone.
            VariableService.DeleteVariableList(deviceId);
            GroupService.DeleteGroupList(deviceId);
            AreaService.DeleteAreaList(deviceId);

            log.Debug("调用内存管理模块获取PLC设备的内存分组");

            JToken mBlockJToken = null;
            JToken getMBlockParam = new JObject();
            getMBlockParam["DataId"] = deviceId;
            getMBlockParam["StorageArea"] = "M3";
            getMBlockParam["Category"] = "PLC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", getMBlockParam)
                .Success((mBlockObject) =>
                {
                    log.Debug("内存管理模块成功获取PLC设备的内存分组");

                    mBlockJToken = mBlockObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC设备的内存分组");
                })
                .Request();

            if (mBlockJToken == null)
            {
                throw new NullReferenceException("无法获取PLC设备的内存分组");
            }

            // The group id is read here because /TMMM/DeleteGroup takes the group's own id rather
            // than the DataId key used to find it.
            string memoryBlockId = mBlockJToken.Value<string>("Id");

            log.Debug("调用全局变量管理模块删除PLC设备的全局变量分组");

            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupByDataId", deviceId)
                .Success((_) =>
                {
                    log.Debug("全局变量管理模块成功删除PLC设备的全局变量分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除PLC设备的全局变量分组");
                })
                .Request();

            log.Debug("调用内存管理模块删除PLC设备的内存分组");

            ServerClient.CreateRequest("/TMMM/DeleteGroup", memoryBlockId)
                .Success((_) =>
                {
                    log.Debug("内存管理模块删除删除PLC设备的内存分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功删除PLC设备的内存分组");
                })
                .Request();

            log.Debug("调用数据库模块删除PLC设备");

            // The database row is deleted last, after every record keyed by its id.
            ServerClient.CreateRequest("/PLC/DeleteDevice", deviceId)
                .Success((_) =>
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
        #endregion

        #endregion
    }
}
