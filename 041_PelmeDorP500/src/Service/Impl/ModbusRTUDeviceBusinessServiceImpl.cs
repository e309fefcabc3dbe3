/*
 * Wraps changes to Modbus RTU slave devices in transactions on the shared TransactionSqlSession
 * and leaves the actual storage work to the data-link DeviceService. To delete a device, it first
 * asks the event server for the device through /ModbusRTU/GetDevice and then passes the returned
 * JSON, not the raw id, to DeviceService.DeleteDevice. Both methods roll back and log on failure
 * without rethrowing, so callers return normally either way.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Modbus RTU设备业务服务实现
    /// </summary>
    [AppService(Names = new string[] { "ModbusRTUDeviceBusinessService" }, Types = new Type[] { typeof(IModbusRTUDeviceBusinessService) })]
    public class ModbusRTUDeviceBusinessServiceImpl : IModbusRTUDeviceBusinessService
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
        [AppResource("DataLinkModbusRTUDeviceService")]
        public IDataLinkModbusRTUDeviceService DeviceService;

        public void UpdateDevice(JToken param)
        {
            log.Debug("修改设备...");
            SqlSession.BeginTransaction();
            try
            {
                // Any exception thrown here, including one from Commit, is caught below and the
                // transaction is rolled back.
                DeviceService.UpdateDevice(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法修改从站设备");
            }
            log.Debug("修改完成");
        }

        public void DeleteDevice(string param)
        {
            log.Debug("删除MODBUS RTU设备...");
            log.Debug("调用数据库模块获取需要删除的从站设备");
            JToken deviceJToken = null;
            // The Success handler stores the fetched device, while the Error handler only logs and
            // leaves deviceJToken null.
            ServerClient.CreateRequest("/ModbusRTU/GetDevice", param)
                .Success((Object plcObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的从站设备");
                    deviceJToken = plcObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的从站设备");
                })
                .Request();

            // This check relies on the request callbacks having already run by the time Request()
            // returns, and a failed or empty lookup skips the transaction altogether.
            if (deviceJToken != null)
            {
                SqlSession.BeginTransaction();
                try
                {
                    DeviceService.DeleteDevice(deviceJToken);
                    SqlSession.Commit();
                }
                catch (Exception e)
                {
                    // The rollback undoes whatever DeleteDevice wrote before it failed; the
                    // exception is then logged and not passed on to the caller.
                    SqlSession.Rollback();
                    log.Error(e, "错误：无法删除MODBUS RTU设备");
                }
            }
            else
            {
                log.Error("无法获取需要删除的MODBUS RTU设备");
            }
            log.Debug("删除完成");
        }
    }
}
