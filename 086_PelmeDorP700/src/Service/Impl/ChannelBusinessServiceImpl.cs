/*
 * Applies a batch of channel updates inside a single database transaction. Each element of the
 * JSON array goes, in order, to the channel service. The batch is committed only if every element
 * succeeds; otherwise the transaction is rolled back and the error is logged.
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
    [AppService(Names = new string[1] { "ChannelBusinessService" }, Types = new Type[1] { typeof(IChannelBusinessService) })]
    public class ChannelBusinessServiceImpl : IChannelBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkChannelService")]
        public IDataLinkChannelService ChannelService;
        public void UpdateChannelList(JArray param)
        {
            log.Debug("修改通道列表...");
            SqlSession.BeginTransaction();
            try
            {
                foreach (JToken item in param)
                {
                    // All updates share one transaction, so if a later element fails, the rollback
                    // also undoes the elements already written.
                    ChannelService.UpdateChannel1(item);
                }
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                // The exception is rethrown, so callers can tell failure from success.
                log.Error(ex, "无法修改通道列表");
                throw;
            }
            log.Debug("修改完成");
        }
    }
}
