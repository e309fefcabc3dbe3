/*
 * Adds, updates and deletes P500 PLC devices, and each write runs inside one transaction on the
 * shared TransactionSqlSession while the data-link DeviceService does the storage work. Before it
 * opens its transaction, AddDevice collects ParentId, Brand and DeviceType and stamps a creation
 * time. For any brand other than Modbus, it also fetches the parent's memory group from the event
 * server's /TMMM/GetGroupByKey at that stage. Update and delete rethrow after rollback, while a
 * failure inside AddDevice's transaction is only logged and yields a null id.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// P500 PLC设备业务服务实现
    /// </summary>
    [AppService(Name = "P500PLCDeviceBusinessService", Type = typeof(IP500PLCDeviceBusinessService))]
    public class P500PLCDeviceBusinessServiceImpl : IP500PLCDeviceBusinessService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 事务SqlSession
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// 数据链路设备服务
        /// </summary>
        [AppResource("DataLinkP500PLCDeviceService")]
        public IDataLinkP500PLCDeviceService DeviceService;

        public string AddDevice(JToken param)
        {
            log.Debug("添加PLC设备...");
            string deviceId = null;
            //读取父Id
            string parentId = param.Value<string>("ParentId");
            //读取品牌
            string brand = param.Value<string>("Brand");
            //读取设备类型
            string deviceType = param.Value<string>("DeviceType");
            //读取创建时间
            string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            // The creation time above is the local clock written as 17 digits, year through
            // milliseconds, with no separators.
            JToken addParam = new JObject();
            //父Id
            addParam["ParentId"] = parentId;
            //品牌
            addParam["Brand"] = brand;
            //设备类型
            addParam["DeviceType"] = deviceType;
            //创建时间
            addParam["CreateTime"] = createTime;
            // The comparison is exact and case-sensitive, so only the literal Modbus skips the
            // memory group lookup; a null or differently cased brand goes through it.
            if (brand != "Modbus")
            {
                log.Debug("调用内存管理模块获取PLC设备的父项的内存分组");
                JToken parentMBlockJToken = null;
                JToken getGMBlockParam = new JObject();
                getGMBlockParam["DataId"] = parentId;
                // The group is looked up by the parent's id within storage area M3 and category
                // PLC.
                getGMBlockParam["StorageArea"] = "M3";
                getGMBlockParam["Category"] = "PLC";
                ServerClient.CreateRequest("/TMMM/GetGroupByKey", getGMBlockParam)
                    .Success((Object parentMBlockObject) =>
                    {
                        log.Debug("内存管理模块成功获取PLC设备的父项的内存分组");
                        parentMBlockJToken = parentMBlockObject as JToken;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "内存管理模块未能成功获取PLC设备的父项的内存分组");
                    })
                    .Request();

                // The Error callback leaves the token null, so a failed lookup lands here; this
                // exception is thrown before any transaction starts and reaches the caller, unlike
                // errors inside the transaction below.
                if (parentMBlockJToken == null)
                {
                    throw new NullReferenceException("无法获取PLC设备的父项的内存分组");
                }

                string parentMBlockId = parentMBlockJToken.Value<string>("Id");
                //写入父项内存分组的Id
                addParam["ParentMBlockId"] = parentMBlockId;
            }
            SqlSession.BeginTransaction();
            try
            {
                // Both the assembled addParam and the caller's original param are passed on, so
                // DeviceService receives ParentMBlockId and CreateTime as well as the raw request.
                deviceId = DeviceService.AddDevice(addParam, param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                // After the rollback the exception is swallowed and deviceId stays null, which is
                // the caller's only sign that the add failed.
                SqlSession.Rollback();
                log.Error(e, "无法添加PLC设备");
            }
            log.Debug("添加完成");
            return deviceId;
        }

        /// <summary>
        /// Updates a PLC device in one transaction. Failures are rolled back, logged and rethrown.
        /// </summary>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改PLC设备...");
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法修改PLC设备");
                // throw; passes on the original exception with its stack trace intact.
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// Deletes by the given value in one transaction. Failures are rolled back, logged and
        /// rethrown.
        /// </summary>
        public void DeleteDevice(string param)
        {
            log.Debug("删除PLC设备...");
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.DeleteDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法删除PLC设备");
                throw;
            }
            log.Debug("删除完成");
        }
    }
}
