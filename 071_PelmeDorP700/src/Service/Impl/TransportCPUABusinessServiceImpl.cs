/*
 * Updates a controller through TransportCPUAService inside one database transaction. On failure,
 * the exception is logged, the transaction is rolled back and the exception is rethrown to the
 * caller.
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
    /// CPU控制器A<br/>
    /// </summary>
    [AppService(Name = "TransportCPUABusinessService",
                  Type = typeof(ITransportCPUABusinessService))]
    public class TransportCPUABusinessServiceImpl : ITransportCPUABusinessService
    {

        /// <summary>
        /// Injected but not used by the method shown here.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("TransportCPUAService")]
        public ITransportCPUAService CPUService;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改控制器设备<br/>
        /// </summary>
        public void UpdateCPU(JToken param)
        {
            log.Debug("修改控制器设备...");
            // Opened before the service call so that everything UpdateCPU writes is committed or
            // rolled back together.
            SqlSession.BeginTransaction();
            try
            {
                CPUService.UpdateCPU(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                // The error is logged before the rollback, so the log entry is written even if
                // Rollback itself throws.
                log.Error(e, "控制器设备修改失败");
                SqlSession.Rollback();
                throw;
            }
            log.Debug("修改完成");
        }

    }
}
