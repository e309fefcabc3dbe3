/*
 * Wraps the CM710 slave device service so that each update or delete runs in its own database
 * transaction. A delete first fetches the device record by id through the event server, and that
 * record, not the id, is passed to the device service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 显示节点 - CM710从站设备<br/>
    /// </summary>
    [AppService(Names = new string[] { "CM710SlaveDeviceBusinessService" }, Types = new Type[] {
        typeof(ICM710SlaveDeviceBusinessService)
    })]
    public class CM710SlaveDeviceBusinessServiceImpl : ICM710SlaveDeviceBusinessService
    {
        // Used only by DeleteDevice, to fetch the record before the transaction starts.
        [AppResource]
        public IEventServerClient ServerClient;

        // Shared transaction session; each method opens it before calling DeviceService and closes
        // it with Commit, or with Rollback when an exception is caught.
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("CM710SlaveDeviceService")]
        public ICM710SlaveDeviceService DeviceService;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Failures are rolled back and passed on to the caller.
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改设备...");
            // Opened before the service call so that everything DeviceService writes is committed
            // or rolled back as one unit.
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法修改从站设备");
                throw;
            }
            log.Debug("修改完成");
        }

        // param is the device id sent to /Slave/GetDevice; the fetched record is what
        // DeviceService.DeleteDevice receives.
        public void DeleteDevice(String param)
        {
            log.Debug("删除CM710从站设备...");

            // 调用数据仓库模块，获取从站设备
            log.Debug("调用数据库模块获取需要删除的从站设备");
            JToken deviceJToken = null;

            // The fetch runs outside the transaction. An error here is logged and passed on to
            // the caller; a device that isn't there leaves deviceJToken null and skips the delete.
            ServerClient.CreateRequest("/Slave/GetDevice", param)
                .Success((slaveObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的从站设备");
                    // A reply that isn't a JToken also leaves deviceJToken null, because the as
                    // cast yields null.
                    deviceJToken = slaveObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的从站设备");
                    throw new Exception("数据库模块未能成功获取需要删除的从站设备", ex);
                }).Request();

            if(deviceJToken != null)
            {
                SqlSession.BeginTransaction();
                try
                {
                    DeviceService.DeleteDevice(deviceJToken);
                    SqlSession.Commit();
                }
                catch (Exception e)
                {
                    SqlSession.Rollback();
                    log.Error(e, "错误：无法删除CM710从站设备");
                    throw;
                }
            }
            else
            {
                // This path logs an error but returns normally, so the caller gets no exception
                // and nothing is deleted.
                log.Error("无法获取需要删除的CM710从站设备");
            }

            log.Debug("删除完成");
        }

    }

}
