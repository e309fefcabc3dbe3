using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Web;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 数据链路：控制器设备（C BusinessService）
    /// </summary>
    [AppService(Name = "DataLinkCPUCBusinessService", Type = typeof(IDataLinkCPUCBusinessService))]
    public class DataLinkCPUCBusinessServiceImpl : IDataLinkCPUCBusinessService
    {
        /// <summary>
        /// 日志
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
        /// 资源：数据链路：控制器设备服务
        /// </summary>
        [AppResource("DataLinkCPUCService")]
        public IDataLinkCPUCService CPUService = default;

        /// <summary>
        /// 添加控制器设备
        /// </summary>
        /// <param name="param">输入参数</param>
        public void AddCPUByName(string param)
        {
            log.Debug("添加控制器设备...");

            //事务
            SqlSession.BeginTransaction();
            // The service works inside the transaction of the shared session, so its changes are
            // committed or rolled back together.
            try
            {
                CPUService.AddCPUByName(param);

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                // Failures are logged and rethrown, so the caller can tell a rolled-back
                // add from a successful one.
                log.Error(e, "无法添加控制器设备");
                throw;
            }

            log.Debug("添加完成");
        }
    }
}
