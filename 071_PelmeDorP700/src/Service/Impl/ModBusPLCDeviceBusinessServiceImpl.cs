/*
 * Adds, updates and deletes MODBUS PLC devices through ModBusPLCDeviceService, each inside its own
 * database transaction. Update and delete roll back, log and rethrow on failure, while add rolls
 * back, logs and returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;
using PelmeDor.P700.PLC.ModBus.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// Registered under a single name and interface.
    /// </summary>
    [AppService(Names = new string[] { "ModBusPLCDeviceBusinessService" }, Types = new Type[] {
        typeof(IModBusPLCDeviceBusinessService)
    })]
    public class ModBusPLCDeviceBusinessServiceImpl : IModBusPLCDeviceBusinessService
    {

        /// <summary>
        /// 数据库操作的配置<br/>
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        // Does the actual device work; this class only wraps each call in a transaction.
        [AppResource("ModBusPLCDeviceService")]
        public IModBusPLCDeviceService DeviceService;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 新增设备<br/>
        /// </summary>
        public string AddDevice(JToken param)
        {
            log.Debug("添加MODBUBSPLC设备...");
            string id = null;

            // Only ParentId is copied out of param; the rest of param goes to the service as a
            // separate argument.
            string parentId = param.Value<string>("ParentId");

            // The service receives a new object carrying just ParentId, together with the full
            // param.
            JToken slaveParam = new JObject();
            slaveParam["ParentId"] = parentId;

            SqlSession.BeginTransaction();
            try
            {
                // id is the value the service returns for the new device; it is returned only if
                // Commit also succeeds.
                id = DeviceService.AddDevice(slaveParam, param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                // The exception is not rethrown here, so id stays null and the caller receives
                // null on failure.
                SqlSession.Rollback();
                log.Error(e, "无法添加MODBUSPLC设备");
            }
            log.Debug("添加完成");
            // Returns null when the add or the commit failed.
            return id;
        }

        /// <summary>
        /// 修改设备<br/>
        /// </summary>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改MODBUSPLC设备...");
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法修改MODBUSPLC设备");
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除设备<br/>
        /// </summary>
        public void DeleteDevice(String param)
        {
            log.Debug("删除MODBUSPLC设备...");
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.DeleteDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法删除MODBUBSPLC设备");
                throw;
            }
            log.Debug("删除完成");
        }

    }
}
