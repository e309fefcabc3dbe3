/*
 * Wraps the ModBus slave-device service in transactions on the shared SqlSession. UpdateDevice
 * sends the input straight to the device service. DeleteDevice first fetches the device record
 * through the event server and then deletes using that record. In both, an exception from the
 * device service or from Commit causes a rollback and is logged, and the method returns normally
 * without rethrowing.
 */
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
    /// 从站设备（ModBus BusinessService）
    /// </summary>
    [AppService(Names = new string[] { "ModBusSlaveDeviceBusinessService" },
        Types = new Type[] { typeof(IModBusSlaveDeviceBusinessService) })]
    public class ModBusSlaveDeviceBusinessServiceImpl : IModBusSlaveDeviceBusinessService
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 资源：事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient = default;

        /// <summary>
        /// 资源：SqlSession
        /// <para>为了公用同一个SqlSession，依赖倒置，由上级模块指定该模块依赖的SqlSession对象</para>
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession = default;

        /// <summary>
        /// 资源：从站设备服务
        /// </summary>
        [AppResource("ModBusSlaveDeviceService")]
        public IModBusSlaveDeviceService DeviceService = default;

        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改设备...");

            //事务
            SqlSession.BeginTransaction();
            try
            {
                // The device service writes through the same SqlSession, so the Commit or Rollback
                // below covers its changes.
                DeviceService.UpdateDevice(param);

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                log.Error(e, "无法修改从站设备");
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除ModBus从站设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除ModBus从站设备...");

            log.Debug("调用数据库模块获取需要删除的从站设备");
            JToken deviceJToken = null;
            // The lookup happens before BeginTransaction, so no transaction is opened when it
            // fails. deviceJToken is read after Request() and is non-null only if the Success
            // callback has set it to a JToken by then.
            ServerClient.CreateRequest("/Slave/GetDevice", param)
                .Success((object slaveObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的从站设备");
                    //参数赋值
                    deviceJToken = slaveObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的从站设备");
                })
                .Request();
            // Without a record there is nothing to delete, so only an error is logged and the
            // method still returns normally.
            if (deviceJToken != null)
            {
                //事务
                SqlSession.BeginTransaction();
                try
                {


                    // The device service deletes using the fetched record, not the id string from
                    // the caller.
                    DeviceService.DeleteDevice(deviceJToken);

                    //提交事务
                    SqlSession.Commit();
                }
                catch (Exception e)
                {
                    //回滚事务
                    SqlSession.Rollback();
                    log.Error(e, "错误：无法删除ModBus从站设备");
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
