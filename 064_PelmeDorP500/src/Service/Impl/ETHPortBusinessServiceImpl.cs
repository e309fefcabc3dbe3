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
    /// 网络端口（BusinessService）
    /// </summary>
    [AppService(Name = "ETHPortBusinessService", Type = typeof(IETHPortBusinessService))]
    public class ETHPortBusinessServiceImpl : IETHPortBusinessService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 资源：SqlSession
        /// <para>为了公用同一个SqlSession，依赖倒置，由上级模块指定该模块依赖的SqlSession对象</para>
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession = default;

        /// <summary>
        /// 资源：数据链路：网络端口服务
        /// </summary>
        [AppResource("DataLinkETHPortService")]
        public IDataLinkETHPortService PortService = default;

        /// <summary>
        /// 修改网络端口列表
        /// </summary>
        /// <param name="param">输入参数</param>
        public void UpdatePortList(JArray param)
        {
            log.Debug("修改网络端口列表...");

            //事务
            SqlSession.BeginTransaction();
            // One transaction covers the whole list, so a failure on any port rolls back every
            // port in the list.
            try
            {
                PortService.UpdatePortList(param);

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                // Rethrown so that after a rollback the caller is told that the list was left
                // unchanged.
                log.Error(e, "无法修改网络端口列表");
                throw;
            }

            log.Debug("修改完成");
        }
    }
}
