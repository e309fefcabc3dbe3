/*
 * Wraps template-config operations in a transaction on the shared SqlSession. Each method begins a
 * transaction, does its work and commits; on any exception it rolls back and logs instead of
 * rethrowing. AddConfig and DeleteConfig delegate to DPConfigService, while UpdateConfigList sends
 * one request per array item through ServerClient. Callers learn of a failure only through
 * AddConfig's null result, because the void methods give no sign.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppServiceAttribute(Names = new[] { "DPTemplateConfigBusinessService" }, Types = new[] { typeof(IDPTemplateConfigBusinessService) })]
    public class DPTemplateConfigBusinessServiceImpl : IDPTemplateConfigBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // These public fields are marked for filling through AppResourceAttribute and are used
        // without null checks, so they must be set before any method runs.
        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        [AppResourceAttribute("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        // DP配置服务
        [AppResourceAttribute("DataLinkDPTemplateConfigService")]
        public IDataLinkDPTemplateConfigService DPConfigService;

        /// <summary>
        /// 添加DP配置
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string AddConfig(JToken param)
        {
            string source = null;
            SqlSession.BeginTransaction();
            try
            {
                // source stays null when this call throws, so a null return means the add failed
                // and was rolled back.
                source = DPConfigService.AddConfig(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法添加DP配置");
            }
            return source;
        }
        /// <summary>
        /// 批量修改配置
        /// </summary>
        /// <param name="param"></param>
        public void UpdateConfigList(JArray param)
        {
            SqlSession.BeginTransaction();
            try
            {
                // A null array throws inside the try and is rolled back, while an empty array
                // commits an empty transaction.
                foreach (JToken item in param)
                {
                    log.Debug("调用数据库模块修改DP配置模板");
                    // The Success and Error callbacks only log. An error reported through Error
                    // does not throw, so it neither stops the loop nor triggers the rollback
                    // below.
                    ServerClient.CreateRequest(
                        "/DP/Template/UpdateConfig", item
                    ).Success((_) =>
                    {
                        log.Debug("数据库模块成功修改DP配置模板");
                    }).Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功修改DP配置模板");
                    }).Request();
                }
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法添加DP配置");
            }
        }
        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="param"></param>
        public void DeleteConfig(string param)
        {
            SqlSession.BeginTransaction();
            try
            {
                // After rollback the exception is swallowed, so the caller cannot tell a failed
                // delete from a successful one.
                DPConfigService.DeleteConfig(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除DP配置");
            }
        }
    }
}
