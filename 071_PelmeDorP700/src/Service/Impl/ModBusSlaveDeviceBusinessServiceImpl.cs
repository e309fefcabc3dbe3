using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;
using PelmeDor.P700.Service;
using PelmeDor.P700.Slave.ModBus.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 从站设备业务服务
    /// </summary>
    [AppService(
        Names = new string[] {
            "ModBusSlaveDeviceBusinessService"
        },
        Types = new Type[] {
            typeof(IModBusSlaveDeviceBusinessService)
        }
    )]
    public class ModBusSlaveDeviceBusinessServiceImpl : IModBusSlaveDeviceBusinessService
    {

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("ModBusSlaveDeviceService")]
        public IModBusSlaveDeviceService DeviceService;

        /// <summary>
        /// 修改ModBus从站设备
        /// </summary>
        /// <param name="param"></param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改设备...");
            // A failed update is rolled back, logged and rethrown to the caller.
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
        /// 删除ModBus从站设备
        /// </summary>
        /// <param name="param"></param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除ModBus从站设备...");
            log.Debug("调用数据库模块获取需要删除的从站设备");
            JToken deviceJToken = null;
            // Lookup runs outside the transaction; an error here is logged and passed on to the
            // caller.
            ServerClient.CreateRequest("/Slave/GetDevice", param)
                .Success(slaveObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的从站设备");
                    deviceJToken = slaveObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的从站设备");
                    throw new Exception("数据库模块未能成功获取需要删除的从站设备", ex);
                })
                .Request();
            // A null token means the lookup returned no device or a non-JToken; no transaction is
            // opened then.
            if (deviceJToken != null)
            {
                SqlSession.BeginTransaction();
                try
                {
                    DeviceService.DeleteDevice(deviceJToken);
                    SqlSession.Commit();
                }
                catch (Exception ex)
                {
                    // The exception is rethrown after rollback, so the caller sees the failure.
                    SqlSession.Rollback();
                    log.Error(ex, "错误：无法删除ModBus从站设备");
                    throw;
                }
            }
            else
            {
                log.Error("无法获取需要删除的ModBus从站设备");
            }
            log.Debug("删除完成");
        }

    }
}
