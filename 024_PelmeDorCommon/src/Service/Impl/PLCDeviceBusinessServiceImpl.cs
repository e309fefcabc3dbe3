/*
 * Adds, updates and deletes PLC devices of any brand inside transactions on SqlSession and
 * delegates the data work to DeviceService. AddDevice first resolves the parent's memory group
 * through the event server, then passes the linkage fields and the caller's whole request to
 * DeviceService. As in the brand-specific service, a failed add is logged and returns null,
 * whereas update and delete roll back and rethrow.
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
    /// PLC设备业务逻辑模块
    /// </summary>
    [AppService(Name = "PLCDeviceBusinessService", Type = typeof(IPLCDeviceBusinessService))]
    public class PLCDeviceBusinessServiceImpl : IPLCDeviceBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only to fetch the parent's memory group during AddDevice.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkPLCDeviceService")]
        public IDataLinkPLCDeviceService DeviceService;

        /// <summary>
        /// 添加PLC设备到工程树中
        /// </summary>
        /// <param name="param">{ParentId: 父ID, ...}</param>
        /// <returns>插入的主键ID</returns>
        public string AddDevice(JToken param)
        {
            log.Debug("添加PLC设备...");
            string deviceId = null;

            string parentId = param.Value<string>("ParentId");
            // Brand and DeviceType are copied as given; no default is filled in for a missing
            // brand.
            string brand = param.Value<string>("Brand");
            string deviceType = param.Value<string>("DeviceType");
            log.Debug("调用内存管理模块获取PLC设备的父项的内存分组");
            var parentMBlockJToken = default(JToken);
            JToken reqJToken = new JObject();
            // This is the same lookup key the brand-specific service uses: parent id, storage area
            // "M3", category "PLC".
            reqJToken["DataId"] = parentId;
            reqJToken["StorageArea"] = "M3";
            reqJToken["Category"] = "PLC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", reqJToken)
                .Success((object parentMBlockObject) =>
                {
                    log.Debug("内存管理模块成功获取PLC设备的父项的内存分组");
                    parentMBlockJToken = parentMBlockObject as JToken;
                }).Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC设备的父项的内存分组");
                }).Request();
            // Still null if the request reported an error, returned a non-JToken, or had not
            // invoked Success before Request() returned. The method then throws
            // NullReferenceException, and no transaction is started.
            if(parentMBlockJToken == null)
            {
                throw new NullReferenceException("无法获取PLC设备的父项的内存分组");
            }
            string parentMBlockId = parentMBlockJToken.Value<string>("Id");
            string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            // device holds the linkage and identity fields. Whatever editable fields the caller
            // sent reach DeviceService through the unmodified param, so no OrderNumber default is
            // forced here.
            JToken device = new JObject();
            device["ParentId"] = parentId;
            device["ParentMBlockId"] = parentMBlockId;
            device["Brand"] = brand;
            device["DeviceType"] = deviceType;
            device["CreateTime"] = createTime;
            SqlSession.BeginTransaction();
            try
            {
                // param is passed whole, so it still holds ParentId, Brand and DeviceType
                // alongside device.
                deviceId = DeviceService.AddDevice(device, param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                // The exception is not rethrown, so the caller receives null when the insert
                // fails.
                SqlSession.Rollback();
                log.Error(ex, "无法添加PLC设备");
            }
            log.Debug("添加完成");
            return deviceId;
        }

        /// <summary>
        /// 修改PLC设备
        /// </summary>
        /// <param name="param">{DeviceId: 设备ID, ...}</param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改PLC设备...");
            // Update and delete rethrow after the rollback, so their callers see the failure.
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改PLC设备");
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
            log.Debug("删除PLC设备...");
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.DeleteDevice(param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除PLC设备");
                throw;
            }
            log.Debug("删除完成");
        }
    }
}
