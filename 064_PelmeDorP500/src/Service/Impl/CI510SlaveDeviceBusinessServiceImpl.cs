/*
 * Wraps the CI510 slave-device service calls in transactions on the shared SqlSession. Each method
 * begins a transaction and calls DeviceService. It then commits, or rolls back and logs on any
 * exception. None of the methods rethrow, so a caller cannot tell a rolled-back change from a
 * committed one. DeleteDevice first fetches the device record over the event server, and opens a
 * transaction only when that lookup produced a JToken.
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
    /// 从站设备（CI510 BusinessService）
    /// </summary>
    [AppService(Names = new string[] { "CI510SlaveDeviceBusinessService" },
        Types = new Type[] { typeof(ICI510SlaveDeviceBusinessService) })]
    public class CI510SlaveDeviceBusinessServiceImpl : ICI510SlaveDeviceBusinessService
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
        [AppResource("CI510SlaveDeviceService")]
        public ICI510SlaveDeviceService DeviceService = default;

        /// <summary>
        /// 添加IO
        /// </summary>
        /// <param name="param">输入参数</param>
        public void AddIO(JToken param)
        {
            log.Debug("添加IO...");

            //事务
            SqlSession.BeginTransaction();
            try
            {
                // Everything the device service writes through the shared SqlSession between
                // BeginTransaction and Commit is undone together by the Rollback below if it
                // throws.
                DeviceService.AddIO(param);

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                // The exception stops here, and AddIO returns normally after logging it.
                log.Error(e, "无法添加从站IO");
            }

            log.Debug("添加完成");
        }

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
        /// 删除CI510从站设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public void DeleteDevice(string param)
        {
            log.Debug("删除CI510从站设备...");

            log.Debug("调用数据库模块获取需要删除的从站设备");
            JToken deviceJToken = null;
            // The lookup runs before any transaction is opened. deviceJToken is read right after
            // Request(), so it is non-null only if the Success callback has already stored the
            // result. A result that is not a JToken also leaves it null through the as cast.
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
            // A failed or empty lookup skips the transaction entirely and only logs, so
            // DeleteDevice still returns normally.
            if (deviceJToken != null)
            {
                //事务
                SqlSession.BeginTransaction();
                try
                {
                    // The device service receives the fetched record, not the original string
                    // parameter.
                    DeviceService.DeleteDevice(deviceJToken);

                    //提交事务
                    SqlSession.Commit();
                }
                catch (Exception e)
                {
                    //回滚事务
                    SqlSession.Rollback();
                    log.Error(e, "错误：无法删除CI510从站设备");
                }
            }
            else
            {
                log.Error("无法获取需要删除的CI510从站设备");
            }

            log.Debug("删除完成");
        }
    }
}
