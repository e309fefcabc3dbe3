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
    /// 显示节点 - CM710从站设备 - 串行端口<br/>
    /// </summary>
    [AppService(Names = new string[] { "COMPortBusinessService" }, Types = new Type[] {
        typeof(ICOMPortBusinessService)
    })]
    public class COMPortBusinessServiceImpl : ICOMPortBusinessService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        // All ports are updated in one transaction. The first failure throws out of the loop,
        // rolls back every port, is logged and is rethrown to the caller.
        public void UpdateCOMList(JArray param)
        {
            log.Debug("修改串行端口列表...");

            SqlSession.BeginTransaction();

            try
            {
                foreach (JToken com in param)
                {
                    // 调用数据仓库模块，更新串行端口
                    log.Debug("调用数据库模块修改串行端口");
                    ServerClient.CreateRequest("/COMPort/UpdatePort", com)
                        .Success((_) =>
                        {
                            log.Debug("数据库模块成功修改串行端口");
                        })
                        .Error((Exception ex) =>
                        {
                            throw new Exception("数据库模块未能成功修改串行端口", ex);
                        }).Request();
                }

                SqlSession.Commit();
            }
            catch (Exception e)
            {
                SqlSession.Rollback();
                log.Error(e, "无法修改串行端口列表");
                throw;
            }
            log.Debug("修改完成");
        }
    }

}
