/*
 * Runs CPUService.AddCPUIOByName inside one transaction of the injected SqlSession. It begins the
 * transaction and commits when the call returns. On any exception it rolls back, logs the error
 * and rethrows the exception unchanged.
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
    [AppService(
                Name = "DataLinkCPUDBusinessService",
                Type = typeof(IDataLinkCPUDBusinessService)
           )]
    public class DataLinkCPUDBusinessServiceImpl : IDataLinkCPUDBusinessService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Service注入

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkCPUDService")]
        public IDataLinkCPUDService CPUService;

        #endregion

        public void AddCPUIOByName(JToken param)
        {

            log.Debug("添加CPU IO...");

            // The transaction must be opened before the inner call so that its database writes are
            // covered by Commit or Rollback. The final debug log is reached only on success.
            SqlSession.BeginTransaction();
            try
            {
                CPUService.AddCPUIOByName(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法添加CPU IO");
                throw;
            }

            log.Debug("添加完成");

        }

    }
}
