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
    /// 控制器<br/>
    /// </summary>
    [AppService(Name = "DataLinkCPUBBusinessService",
                  Type = typeof(IDataLinkCPUBBusinessService))]
    public class DataLinkCPUBBusinessServiceImpl : IDataLinkCPUBBusinessService
    {

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkCPUBService")]
        public IDataLinkCPUBService CPUService;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Runs the delete in one transaction: a failed step rolls back the steps before it and
        /// the error goes on to the caller.
        /// </summary>
        public void DeleteCPU(String param)
        {
            SqlSession.BeginTransaction();
            try
            {
                CPUService.DeleteCPU(param);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法删除控制器设备");
                throw;
            }
        }

    }
}
