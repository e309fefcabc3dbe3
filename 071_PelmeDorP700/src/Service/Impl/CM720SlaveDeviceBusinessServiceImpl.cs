using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// CM720从站设备业务服务
    /// </summary>
    [AppService(
        Names = new string[] {
            "CM720SlaveDeviceBusinessService"
        },
        Types = new Type[] {
            typeof(ICM720SlaveDeviceBusinessService)
        }
    )]
    public class CM720SlaveDeviceBusinessServiceImpl : ICM720SlaveDeviceBusinessService
    {

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("CM720SlaveDeviceService")]
        public ICM720SlaveDeviceService DeviceService;

        /// <summary>
        /// 修改CM720从站设备
        /// </summary>
        /// <param name="param"></param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改设备...");
            // The transaction covers only the device service call; a failure is rolled back,
            // logged and rethrown to the caller.
            SqlSession.BeginTransaction();
            try
            {
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改从站设备");
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除CM720从站设备
        /// </summary>
        /// <param name="param"></param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除CM720从站设备...");
            log.Debug("调用数据库模块获取需要删除的从站设备");
            JToken deviceJToken = null;
            // The device is fetched over the event bus before any transaction is opened, so a
            // lookup failure leaves nothing to roll back.
            ServerClient.CreateRequest("/Slave/GetDevice", param)
                .Success(slaveObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的从站设备");
                    // Stays null if the reply is not a JToken, which routes to the else branch
                    // below; a failed lookup is passed on to the caller.
                    deviceJToken = slaveObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的从站设备");
                    throw new Exception("数据库模块未能成功获取需要删除的从站设备", ex);
                })
                .Request();
            if (deviceJToken != null)
            {
                // Delete works on the fetched device token, not the raw id string, so the lookup
                // must succeed first.
                SqlSession.BeginTransaction();
                try
                {
                    DeviceService.DeleteDevice(deviceJToken);
                    SqlSession.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback, log and rethrow to the caller.
                    SqlSession.Rollback();
                    log.Error(ex, "错误：无法删除CM720从站设备");
                    throw;
                }
            }
            else
            {
                log.Error("无法获取需要删除的CM720从站设备");
            }
            log.Debug("删除完成");
        }

    }
}
