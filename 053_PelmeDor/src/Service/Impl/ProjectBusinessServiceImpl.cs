/*
 * Runs the data-link project startup inside one SQL transaction: it commits when the startup
 * returns, and rolls back and logs on any exception. The exception is not rethrown, so callers of
 * Startup never see the failure.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using NLog;

namespace PelmeDor.Service.Impl
{
    [AppService(Name = "ProjectBusinessService", Type = typeof(IProjectBusinessService))]
    public class ProjectBusinessServiceImpl : IProjectBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProjectService")]
        public IDataLinkProjectService ProjectService;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        public void Startup()
        {
            SqlSession.BeginTransaction();
            try
            {
                ProjectService.Startup();
                // Commit sits inside the try, so a failing commit is also rolled back and logged.
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "项目启动失败！");
            }
        }

        public void Shutdown()
        {
            // Shutdown opens no transaction and does not catch exceptions.
            ProjectService.Shutdown();
        }
    }
}
