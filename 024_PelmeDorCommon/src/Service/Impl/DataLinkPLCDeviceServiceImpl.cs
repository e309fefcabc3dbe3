/*
 * Routes PLC device add, update and delete requests to a Siemens or a Mitsubishi device service,
 * chosen by the request's Brand string, and prepares the parameters those services receive. The
 * add methods first fill in missing fields. A missing parent memory group id is looked up from the
 * memory management module over the event-server client, and a missing creation time is set to the
 * current local time. The string-based delete methods first fetch device records from the database
 * module over the same client, then pass each record to a JToken-based delete method. Brand values
 * other than the two exact strings fall through with no action and no error.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PLC设备服务的实现
    /// </summary>
    [AppService(Name = "DataLinkPLCDeviceService", Type = typeof(IDataLinkPLCDeviceService))]
    public class DataLinkPLCDeviceServiceImpl : IDataLinkPLCDeviceService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链路下的西门子PLC设备服务
        /// </summary>
        [AppResource("DataLinkSiemensPLCDeviceService")]
        public IDataLinkSiemensPLCDeviceService SiemensDeviceService;

        /// <summary>
        /// 数据链路下的三菱PLC设备服务
        /// </summary>
        [AppResource("DataLinkMitsubishiPLCDeviceService")]
        public IDataLinkMitsubishiPLCDeviceService MitsubishiDeviceService;

        /// <summary>
        /// 添加PLC设备列表
        /// </summary>
        /// <param name="addDeviceListParam"></param>
        /// <param name="deviceJArray"></param>
        public void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray)
        {
            log.Debug("添加PLC设备列表...");

            // 读取参数
            string parentId = addDeviceListParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceListParam.Value<string>("ParentMBlockId");
            string brand = addDeviceListParam.Value<string>("Brand");
            string deviceType = addDeviceListParam.Value<string>("DeviceType");
            string createTime = addDeviceListParam.Value<string>("CreateTime");
            // An absent or empty ParentMBlockId triggers a lookup keyed by the parent id in
            // storage area M3, category PLC. A supplied id is used as is, and no request is made.
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                log.Debug("调用内存管理模块获取PLC设备父项的内存分组");
                JToken parentMBlockJToken = null;
                JToken variableJToken = new JObject();
                variableJToken["DataId"] = parentId;
                variableJToken["StorageArea"] = "M3";
                variableJToken["Category"] = "PLC";
                // The null check after Request() depends on the Success callback having stored the
                // result by the time Request() returns. The Error callback only logs, so a failed
                // request shows up as a null token and the exception below.
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", variableJToken).Success(parentMBlockObject =>
                {
                    log.Debug("内存管理模块成功获取PLC设备父项的内存分组");
                    parentMBlockJToken = parentMBlockObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC设备父项的内存分组");
                }).Request();
                if (parentMBlockJToken == null)
                {
                    throw new NullReferenceException("未能成功获取PLC设备父项的内存分组");
                }
                parentMBlockId = parentMBlockJToken.Value<string>("Id");
            }
            if (createTime == null || createTime.Length < 1)
            {
                // A fixed-width, seventeen-digit local timestamp down to milliseconds, year first,
                // so values compare in time order as plain strings.
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }

            // 构建参数
            JToken addDeviceParam = new JObject();
            // Only these five fields reach the brand service. Other keys on the incoming parameter
            // object are not passed on, and the incoming object itself is left unchanged.
            addDeviceParam["ParentId"] = parentId;
            addDeviceParam["ParentMBlockId"] = parentMBlockId;
            addDeviceParam["Brand"] = brand;
            addDeviceParam["DeviceType"] = deviceType;
            addDeviceParam["CreateTime"] = createTime;

            // 添加设备列表
            if (brand == "Siemens")
            {
                // The brand match is exact and case-sensitive. With any other value, including
                // null, neither service is called and nothing is added.
                SiemensDeviceService.AddDeviceList(addDeviceParam, deviceJArray);
            }
            else if (brand == "Mitsubishi")
            {
                MitsubishiDeviceService.AddDeviceList(addDeviceParam, deviceJArray);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加PLC设备
        /// </summary>
        /// <param name="addDeviceParam"></param>
        /// <param name="deviceJToken"></param>
        /// <returns></returns>
        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            log.Debug("添加PLC设备...");

            // 读取参数
            string parentId = addDeviceParam.Value<string>("ParentId");
            string parentMBlockId = addDeviceParam.Value<string>("ParentMBlockId");
            string brand = addDeviceParam.Value<string>("Brand");
            string deviceType = addDeviceParam.Value<string>("DeviceType");
            string createTime = addDeviceParam.Value<string>("CreateTime");
            // This is the same parent memory group and creation time completion as in
            // AddDeviceList, so a change to one should be mirrored in the other.
            if (parentMBlockId == null || parentMBlockId.Length < 1)
            {
                log.Debug("调用内存管理模块获取PLC设备父项的内存分组");
                JToken parentMBlockJToken = null;
                JToken variableJToken = new JObject();
                variableJToken["DataId"] = parentId;
                variableJToken["StorageArea"] = "M3";
                variableJToken["Category"] = "PLC";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", variableJToken).Success(parentMBlockObject =>
                {
                    log.Debug("内存管理模块成功获取PLC设备父项的内存分组");
                    parentMBlockJToken = parentMBlockObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC设备父项的内存分组");
                }).Request();
                if (parentMBlockJToken == null)
                {
                    throw new NullReferenceException("未能成功获取PLC设备父项的内存分组");
                }
                parentMBlockId = parentMBlockJToken.Value<string>("Id");
            }
            if (createTime == null || createTime.Length < 1)
            {
                createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }

            // 构建参数
            JToken addDeviceParam2 = new JObject();
            addDeviceParam2["ParentId"] = parentId;
            addDeviceParam2["ParentMBlockId"] = parentMBlockId;
            addDeviceParam2["Brand"] = brand;
            addDeviceParam2["DeviceType"] = deviceType;
            addDeviceParam2["CreateTime"] = createTime;

            // 添加设备
            string id = null;
            if (brand == "Siemens")
            {
                // id stays null when the brand matches neither service, so callers get null rather
                // than an exception for an unknown brand.
                id = SiemensDeviceService.AddDevice(addDeviceParam2, deviceJToken);
            }
            else if (brand == "Mitsubishi")
            {
                id = MitsubishiDeviceService.AddDevice(addDeviceParam2, deviceJToken);
            }

            log.Debug("添加完成");
            return id;
        }

        /// <summary>
        /// 修改PLC设备
        /// </summary>
        /// <param name="param"></param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改PLC设备...");

            // 读取参数
            string brand = param.Value<string>("Brand");

            // 修改设备
            if (brand == "Siemens")
            {
                // The whole param object goes to the brand service unchanged. Only Brand is read
                // here, to choose the service.
                SiemensDeviceService.UpdateDevice(param);
            }
            else if (brand == "Mitsubishi")
            {
                MitsubishiDeviceService.UpdateDevice(param);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除PLC设备列表
        /// </summary>
        /// <param name="param"></param>
        public void DeleteDeviceList(string param)
        {
            log.Debug("删除PLC设备列表...");

            // 获取PLC设备列表
            log.Debug("调用数据库模块获取需要删除的PLC设备列表");
            JArray deviceJArray = null;
            // Unlike DeleteDevice(string), a failed or empty list lookup is only logged. The
            // method then returns without deleting anything and without throwing.
            ServerClient.CreateRequest("/PLC/GetDeviceList", param).Success(deviceListObject =>
            {
                log.Debug("数据库模块成功获取需要删除的PLC设备列表");
                deviceJArray = deviceListObject as JArray;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的PLC设备列表");
            }).Request();

            // 删除设备列表
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                foreach (JToken deviceJToken in deviceJArray)
                {
                    // Each listed device goes through DeleteDeviceNM rather than DeleteDevice, so
                    // list deletion uses the brand services' DeleteDeviceNM path. A throw from one
                    // device stops the remaining ones.
                    DeleteDeviceNM(deviceJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param"></param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除PLC设备...");

            // 获取PLC设备
            log.Debug("调用数据库模块获取需要删除的PLC设备");
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/PLC/GetDevice", param).Success(deviceObject =>
            {
                log.Debug("数据库模块成功获取需要删除的PLC设备");
                deviceJToken = deviceObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的PLC设备");
            }).Request();
            // A missing device is an error here and is raised as NullReferenceException. A found
            // record is then dispatched by its own stored Brand field through the JToken overload.
            if (deviceJToken == null)
            {
                throw new NullReferenceException("无法获取需要删除的PLC设备");
            }

            // 删除设备
            DeleteDevice(deviceJToken);

            log.Debug("删除完成");
        }

        /// <summary>
        /// 不删除数据的删除PLC设备
        /// </summary>
        /// <param name="param"></param>
        public void DeleteDeviceNM(JToken param)
        {
            log.Debug("删除PLC设备...");

            // 读取参数
            string brand = param.Value<string>("Brand");

            // 删除设备
            if (brand == "Siemens")
            {
                // The dispatch matches DeleteDevice(JToken), but this method calls each brand
                // service's DeleteDeviceNM instead.
                SiemensDeviceService.DeleteDeviceNM(param);
            }
            else if (brand == "Mitsubishi")
            {
                MitsubishiDeviceService.DeleteDeviceNM(param);
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param"></param>
        public void DeleteDevice(JToken param)
        {
            log.Debug("删除PLC设备...");

            // 读取参数
            string brand = param.Value<string>("Brand");

            // 删除设备
            if (brand == "Siemens")
            {
                SiemensDeviceService.DeleteDevice(param);
            }
            else if (brand == "Mitsubishi")
            {
                MitsubishiDeviceService.DeleteDevice(param);
            }

            log.Debug("删除完成");
        }
    }
}
