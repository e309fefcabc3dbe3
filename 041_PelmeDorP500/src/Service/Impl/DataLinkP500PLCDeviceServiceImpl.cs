/*
 * Routes PLC device additions, updates and deletions to one of three brand-specific data-link
 * services, chosen by an exact match on the Brand string. When a non-Modbus device is added
 * without a memory group id, the memory management module is first asked over the event bus for
 * the parent's group, and the addition fails if none comes back. A deletion by id first loads the
 * device record over the bus, trying the PLC endpoint and then the ModbusRTU one, so that its
 * brand can be read. Bus requests fill local variables inside their Success and Error callbacks,
 * and the code reads those variables right after Request returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据链接P500PLC设备服务实现
    /// </summary>
    [AppService(Name = "DataLinkP500PLCDeviceService", Type = typeof(IDataLinkP500PLCDeviceService))]
    public class DataLinkP500PLCDeviceServiceImpl : IDataLinkP500PLCDeviceService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链接西门子PLC设备服务
        /// </summary>
        [AppResource("DataLinkSiemensPLCDeviceService")]
        public IDataLinkSiemensPLCDeviceService SiemensDeviceService;

        /// <summary>
        /// 数据链接三菱PLC设备服务
        /// </summary>
        [AppResource("DataLinkMitsubishiPLCDeviceService")]
        public IDataLinkMitsubishiPLCDeviceService MitsubishiDeviceService;

        /// <summary>
        /// 数据链接ModbusPLC设备服务
        /// </summary>
        [AppResource("DataLinkModbusRTUDeviceService")]
        public IDataLinkModbusRTUDeviceService ModbusPLCDeviceService;

        /// <summary>
        /// 添加PLC设备列表
        /// </summary>
        /// <param name="addDeviceListParam">参数</param>
        /// <param name="deviceJArray">设备列表</param>
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            // One set of parent, brand, type and creation time is prepared and passed alongside
            // the whole device array, rather than per device.
            log.Debug("添加PLC设备列表...");
            string parentId = addDeviceListParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceListParam.Value<string>("ParentMBlockId");
            string brand = addDeviceListParam.Value<string>("Brand");
            string deviceType = addDeviceListParam.Value<string>("DeviceType");
            string createTime = addDeviceListParam.Value<string>("CreateTime");
            // Modbus skips the memory group lookup entirely, so for Modbus the ParentMBlockId
            // passed on is whatever the caller supplied, possibly null.
            if(brand != "Modbus")
            {
                // A group id given by the caller is kept as is; only a null or empty one triggers
                // the lookup.
                if(parentMBlockId == null || parentMBlockId.Length < 1)
                {
                    log.Debug("调用内存管理模块获取PLC设备父项的内存分组");
                    // Stays null unless the Success callback runs, and the check after Request
                    // depends on that.
                    JToken parentMBlockJToken = null;
                    JToken getGroupByKeyParamJToken = new JObject();
                    // The group is looked up by the parent's id together with the fixed
                    // StorageArea and Category values below.
                    getGroupByKeyParamJToken["DataId"] = parentId;
                    getGroupByKeyParamJToken["StorageArea"] = "M3";
                    getGroupByKeyParamJToken["Category"] = "PLC";
                    ServerClient.CreateRequest("/TMMM/GetGroupByKey", getGroupByKeyParamJToken).
                    Success((object parentMBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取PLC设备父项的内存分组");
                        // A reply that is not a JToken becomes null through the as cast and is
                        // then treated like a failed request.
                        parentMBlockJToken = parentMBlockObject as JToken;
                    }).
                    Error((Exception ex) =>
                    {
                        // The error is only logged here; the null check after the request is what
                        // turns it into an exception.
                        log.Error(ex, "内存管理模块未能成功获取PLC设备父项的内存分组");
                    }).
                    Request();
                    // Covers a failed request as well as an empty or non-JSON reply, and stops the
                    // addition before any brand service is called.
                    if(parentMBlockJToken == null)
                    {
                        throw new NullReferenceException("未能成功获取PLC设备父项的内存分组");
                    }
                    // Takes the group's Id; if the reply has no Id this yields null and the
                    // addition goes on without a group id.
                    parentMBlockId = parentMBlockJToken.Value<string>("Id");
                }
            }
            // The default timestamp is applied after the group lookup, so a failed lookup never
            // reaches this point.
            if(createTime == null || createTime.Length < 1)
            {
                // Local time as 17 digits: four for the year, then two each for month, day, hour,
                // minute and second, then three for milliseconds. The fixed width makes text order
                // equal time order.
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            // A new object is built instead of forwarding the input, so only these five fields
            // reach the brand service, and the resolved group id and timestamp replace the
            // caller's values.
            JToken addDeviceParamJToken = new JObject();
            addDeviceParamJToken["ParentId"] = parentId;
            addDeviceParamJToken["ParentMBlockId"] = parentMBlockId;
            addDeviceParamJToken["Brand"] = brand;
            addDeviceParamJToken["DeviceType"] = deviceType;
            addDeviceParamJToken["CreateTime"] = createTime;
            // Brand matching is exact and case-sensitive; any other value, including null, falls
            // into the empty branch and adds nothing without raising an error.
            if(brand == "Siemens")
            {
                SiemensDeviceService.AddDeviceList(addDeviceParamJToken, deviceJArray);
            }
            else if(brand == "Mitsubishi")
            {
                MitsubishiDeviceService.AddDeviceList(addDeviceParamJToken, deviceJArray);
            }
            else if(brand == "Modbus")
            {
                ModbusPLCDeviceService.AddDeviceList(addDeviceParamJToken, deviceJArray);
            }
            else
            {

            }
            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加PLC设备
        /// </summary>
        /// <param name="addDeviceParam">参数</param>
        /// <param name="deviceJToken">设备</param>
        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            // Does the same preparation as AddDeviceList for a single device, with two
            // differences. The timestamp is set before the group lookup, and ParentMBlockId is
            // written only for non-Modbus brands, so a Modbus request object has no ParentMBlockId
            // key at all.
            log.Debug("添加PLC设备...");
            string parentId = addDeviceParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceParam.Value<string>("ParentMBlockId");
            string brand = addDeviceParam.Value<string>("Brand");
            string deviceType = addDeviceParam.Value<string>("DeviceType");
            string createTime = addDeviceParam.Value<string>("CreateTime");
            if (createTime == null || createTime.Length < 1)
            {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            // Only these fields are passed on; any other keys in addDeviceParam are dropped.
            JToken addDeviceTDJToken = new JObject();
            addDeviceTDJToken["ParentId"] = parentId;
            addDeviceTDJToken["Brand"] = brand;
            addDeviceTDJToken["DeviceType"] = deviceType;
            addDeviceTDJToken["CreateTime"] = createTime;
            if (brand != "Modbus")
            {
                // A caller-supplied group id skips the bus call.
                if (parentMBlockId == null || parentMBlockId.Length < 1)
                {
                    log.Debug("调用内存管理模块获取PLC设备父项的内存分组");
                    // Remains null unless Success runs with a JToken reply.
                    JToken parentMBlockJToken = null;
                    JToken getGroupByKeyParamJToken = new JObject();
                    getGroupByKeyParamJToken["DataId"] = parentId;
                    getGroupByKeyParamJToken["StorageArea"] = "M3";
                    getGroupByKeyParamJToken["Category"] = "PLC";
                    ServerClient.CreateRequest("/TMMM/GetGroupByKey", getGroupByKeyParamJToken).
                    Success((object parentMBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取PLC设备父项的内存分组");
                        parentMBlockJToken = parentMBlockObject as JToken;
                    }).
                    Error((Exception ex) =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PLC设备父项的内存分组");
                    }).
                    Request();
                    // A failed request, an error reply or a non-JToken reply all end here in an
                    // exception, with no device added.
                    if (parentMBlockJToken == null)
                    {
                        throw new NullReferenceException("未能成功获取PLC设备父项的内存分组");
                    }
                    parentMBlockId = parentMBlockJToken.Value<string>("Id");
                }
                // Written even when the lookup reply lacked Id, in which case the value is null.
                addDeviceTDJToken["ParentMBlockId"] = parentMBlockId;
            }
            // Stays null for an unrecognised brand, and that null is then returned to the caller
            // as the id.
            string result = null;
            // Each brand service receives the prepared request plus the untouched device JSON, and
            // its return value becomes the id returned here.
            if (brand == "Siemens")
            {
                result = SiemensDeviceService.AddDevice(addDeviceTDJToken, deviceJToken);
            }
            else if (brand == "Mitsubishi")
            {
                result = MitsubishiDeviceService.AddDevice(addDeviceTDJToken, deviceJToken);
            }
            else if (brand == "Modbus")
            {
                result = ModbusPLCDeviceService.AddDevice(addDeviceTDJToken, deviceJToken);
            }
            else
            {

            }
            log.Debug("添加完成");
            return result;
        }

        /// <summary>
        /// 修改PLC设备
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateDevice(JToken param)
        {
            // Only Brand is read here; the whole payload is forwarded, and an unknown or missing
            // brand makes the call do nothing.
            log.Debug("修改PLC设备...");
            string brand = param.Value<string>("Brand");
            if (brand == "Siemens")
            {
                SiemensDeviceService.UpdateDevice(param);
            }
            else if (brand == "Mitsubishi")
            {
                MitsubishiDeviceService.UpdateDevice(param);
            }
            else if (brand == "Modbus")
            {
                ModbusPLCDeviceService.UpdateDevice(param);
            }
            else
            {

            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除PLC设备列表
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteDeviceList(string param)
        {
            // Fetches the devices to delete using the raw string parameter, then deletes each one
            // through DeleteDeviceNM rather than DeleteDevice.
            log.Debug("删除PLC设备列表...");
            log.Debug("调用数据库模块获取需要删除的PLC设备列表");
            // Stays null if the request fails or the reply is not an array; in that case nothing
            // is deleted and no error is raised.
            JArray deviceJArray = null;
            ServerClient.CreateRequest("/PLC/GetDeviceList", param).
            Success((object deviceListObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的PLC设备列表");
                deviceJArray = deviceListObject as JArray;
            }).
            Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的PLC设备列表");
            }).
            Request();
            // An empty result is also a no-op.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    // Each entry needs a Brand value, or the dispatch in DeleteDeviceNM quietly
                    // skips it.
                    DeleteDeviceNM(deviceJToken);
                }
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteDevice(string param)
        {
            // The device is looked up first because the delete dispatch needs its Brand, which the
            // id string alone does not give.
            log.Debug("删除PLC设备...");
            log.Debug("调用数据库模块获取需要删除的PLC设备");
            JToken deviceJToken = null;
            // The PLC endpoint is tried first; a failure there is only logged, so the ModbusRTU
            // endpoint can be tried next.
            ServerClient.CreateRequest("/PLC/GetDevice", param).
            Success((object deviceObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的PLC设备");
                deviceJToken = deviceObject as JToken;
            }).
            Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的PLC设备");
            }).
            Request();
            // Reached when the PLC lookup failed or found nothing; the same id is then looked up
            // as a ModbusRTU device.
            if (deviceJToken == null)
            {
                ServerClient.CreateRequest("/ModbusRTU/GetDevice", param).
                Success((object deviceObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的ModbusRTU设备");
                    deviceJToken = deviceObject as JToken;
                }).
                Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的ModbusRTU设备");
                }).
                Request();
            }
            // Both lookups came back empty, so there is no record whose brand could choose a
            // delete path.
            if(deviceJToken == null)
            {
                throw new NullReferenceException("无法获取需要删除的ModbusRTU设备");
            }
            // deviceJToken is typed JToken, so this calls the JToken overload below rather than
            // this method again.
            DeleteDevice(deviceJToken);
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteDeviceNM(JToken param)
        {
            // Works like DeleteDevice(JToken) but calls DeleteDeviceNM on the Siemens and
            // Mitsubishi services, while Modbus still goes to the ModbusRTU data-link service's
            // DeleteDevice. DeleteDeviceList uses this variant for each device.
            log.Debug("删除PLC设备...");
            string brand = param.Value<string>("Brand");
            if (brand == "Siemens")
            {
                SiemensDeviceService.DeleteDeviceNM(param);
            }
            else if (brand == "Mitsubishi")
            {
                MitsubishiDeviceService.DeleteDeviceNM(param);
            }
            else if (brand == "Modbus")
            {
                ModbusPLCDeviceService.DeleteDevice(param);
            }
            else
            {

            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteDevice(JToken param)
        {
            // Used by DeleteDevice(string) once the record has been loaded; dispatch is again by
            // exact Brand match, and unknown brands are ignored.
            log.Debug("删除PLC设备...");
            string brand = param.Value<string>("Brand");
            if (brand == "Siemens")
            {
                SiemensDeviceService.DeleteDevice(param);
            }
            else if (brand == "Mitsubishi")
            {
                MitsubishiDeviceService.DeleteDevice(param);
            }
            else if (brand == "Modbus")
            {
                ModbusPLCDeviceService.DeleteDevice(param);
            }
            else
            {

            }
            log.Debug("删除完成");
        }
    }
}
