/*
 * Adds, updates and deletes PLC devices of one brand, wrapping each DeviceService call in a
 * transaction on the shared SqlSession. Adding first asks the event server for the parent's memory
 * group and stops if none comes back. It then splits the request into linkage fields and editable
 * fields before the insert. A failed add is logged without being rethrown and returns null, while
 * update and delete roll back and rethrow.
 */
using System;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 三菱PLC设备业务逻辑模块
    /// </summary>
    [AppService(Name = "MitsubishiPLCDeviceBusinessService", Type = typeof(IMitsubishiPLCDeviceBusinessService))]
    public class MitsubishiPLCDeviceBusinessServiceImpl : IMitsubishiPLCDeviceBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Event-server client, used only by AddDevice to look up the parent's memory group.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Transaction session shared by all three methods. Each method brackets exactly one
        /// DeviceService call with BeginTransaction and then Commit or Rollback.
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkMitsubishiPLCDeviceService")]
        public IDataLinkMitsubishiPLCDeviceService DeviceService;

        /// <summary>
        /// 添加PLC设备到工程树中
        /// </summary>
        /// <param name="param">{ParentId: 父项ID, Name: 设备名称, SlaveId: PLC从站号, Timeout: PLC通讯超时, Description: 描述}</param>
        /// <returns>插入的主键ID</returns>
        public string AddDevice(JToken param)
        {
            log.Debug("添加三菱PLC设备...");
            string deviceId = null;

            // Value<string> returns null for a missing key. Only Brand gets a replacement below;
            // the other fields pass on as null.
            string parentId = param.Value<string>("ParentId");
            string brand = param.Value<string>("Brand");
            string deviceType = param.Value<string>("DeviceType");
            string name = param.Value<string>("Name");
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            string description = param.Value<string>("Description");
            // A null or empty Brand falls back to a fixed default brand name before it is stored.
            if(brand == null || brand.Length < 1)
            {
                brand = "Mitsubishi";
            }
            log.Debug("调用内存管理模块获取PLC设备的父项内存分组");
            var parentMBlockJToken = default(JToken);
            // The lookup key is the parent id with the fixed storage area "M3" and category "PLC",
            // the same key the generic device service uses.
            JToken reqJToken = new JObject();
            reqJToken["DataId"] = parentId;
            reqJToken["StorageArea"] = "M3";
            reqJToken["Category"] = "PLC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", reqJToken)
                .Success((object parentMBlockObject) =>
                {
                    log.Debug("内存管理模块成功获取PLC设备的父项内存分组");
                    parentMBlockJToken = parentMBlockObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC设备的父项内存分组");
                }).Request();
            // parentMBlockJToken is set only inside the Success callback. It is still null here if
            // the request reported an error, returned something that is not a JToken, or had not
            // run Success by the time Request() returned. In that case the method throws before
            // any transaction is opened.
            if (parentMBlockJToken == null)
            {
                throw new NullReferenceException("无法获取PLC设备父项的内存分组");
            }
            string parentMBlockId = parentMBlockJToken.Value<string>("Id");
            // A local timestamp made of year, month, day, hour, minute, second and millisecond as
            // fixed-width digits, seventeen characters in total.
            string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            // device carries the linkage and identity fields: parent, the parent's memory group
            // id, brand, type and creation time. These are kept apart from the editable values in
            // addParam.
            JToken device = new JObject();
            device["ParentId"] = parentId;
            device["ParentMBlockId"] = parentMBlockId;
            device["Brand"] = brand;
            device["DeviceType"] = deviceType;
            device["CreateTime"] = createTime;
            JToken addParam = new JObject();
            addParam["Name"] = name;
            addParam["SlaveId"] = slaveId;
            addParam["Timeout"] = timeout;
            // A new device always starts with OrderNumber 0, and any OrderNumber in param is
            // ignored.
            addParam["OrderNumber"] =0;
            addParam["Description"] = description;
            SqlSession.BeginTransaction();
            try
            {
                deviceId = DeviceService.AddDevice(device, addParam);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                // The exception is logged but not rethrown, so the caller receives null as the
                // device id.
                SqlSession.Rollback();
                log.Error(ex, "无法添加三菱PLC设备");
            }
            log.Debug("添加完成");
            return deviceId;
        }

        /// <summary>
        /// 修改PLC设备
        /// </summary>
        /// <param name="param">{DeviceId: 设备ID, Name: 设备名称, SlaveId: PLC从站, Timeout: PLC通讯超时, Description: 描述}</param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改三菱PLC设备...");
            // Unlike AddDevice, a failure here is rolled back and rethrown to the caller.
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改三菱PLC设备");
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param">PLC设备ID</param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除三菱PLC设备...");
            SqlSession.BeginTransaction();
            try
            {
                // Only the device id is passed; whatever else DeviceService removes along with the
                // device is decided there.
                DeviceService.DeleteDevice(param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除三菱PLC设备");
                throw;
            }
            log.Debug("删除完成");
        }
    }
}
