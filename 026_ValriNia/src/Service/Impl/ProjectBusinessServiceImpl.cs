/*
 * Runs the project startup inside a transaction on the TransactionSqlSession. A normal return
 * commits. Any exception from the startup or from the commit rolls back and is logged and
 * swallowed. Shutdown delegates without a transaction.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.Config;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.Service.Impl
{
    [AppServiceAttribute(Name = "ProjectBusinessService", Type = typeof(IProjectBusinessService))]
    public class ProjectBusinessServiceImpl : IProjectBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProjectService")]
        public IDataLinkProjectService ProjectService = null;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession = null;

        public void Startup()
        {
            // BeginTransaction sits outside the try, so an exception from it skips Rollback and
            // propagates to the caller.
            SqlSession.BeginTransaction();
            try
            {
                ProjectService.Startup();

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
            ProjectService.Shutdown();
        }
    }
}
