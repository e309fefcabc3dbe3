/*
 * Adds a controller by name through DataLinkCPUCService inside one database transaction. A failure
 * is rolled back, logged and rethrown, so the caller sees the original exception.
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
    /// CPU控制器管理<br/>
    /// </summary>
    [AppService(Name = "DataLinkCPUCBusinessService",
                  Type = typeof(IDataLinkCPUCBusinessService))]
    public class DataLinkCPUCBusinessServiceImpl : IDataLinkCPUCBusinessService
    {

        /// <summary>
        /// Injected but not used by the method shown here.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// Receives the name string unchanged; the transaction opened here covers everything it
        /// writes.
        /// </summary>
        [AppResource("DataLinkCPUCService")]
        public IDataLinkCPUCService CPUService;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加CPU<br/>
        /// </summary>
        public void AddCPUByName(String param)
        {
            log.Debug("添加控制器设备...");
            // Opened before the service call, and closed by Commit or Rollback in the try and
            // catch below.
            SqlSession.BeginTransaction();
            try
            {
                CPUService.AddCPUByName(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法添加控制器设备");
                throw;
            }
            log.Debug("添加完成");
        }

    }
}
