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
    /// 串行端口（BusinessService）
    /// </summary>
    [AppService(Name = "COMPortBusinessService", Type = typeof(ICOMPortBusinessService))]
    public class COMPortBusinessServiceImpl : ICOMPortBusinessService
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
        /// 资源：数据链路：COM端口服务
        /// </summary>
        [AppResource("DataLinkCOMPortService")]
        public IDataLinkCOMPortService PortService = default;

        /// <summary>
        /// 修改串行端口
        /// </summary>
        /// <param name="param">输入参数</param>
        public void UpdatePort(JToken param)
        {
            log.Debug("修改串行端口...");

            //事务
            SqlSession.BeginTransaction();
            // All changes made by the port service are committed together or rolled back together.
            try
            {
                PortService.UpdatePort(param);

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                // The exception is logged and rethrown, so the caller sees the failure.
                log.Error(e, "无法修改串行端口");
                throw;
            }

            log.Debug("修改完成");
        }
    }
}
