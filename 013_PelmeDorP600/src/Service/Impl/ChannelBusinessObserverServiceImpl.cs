/*
 * Runs the data-link observer service's channel update inside one transaction from the injected
 * session. It begins the transaction, delegates, and commits on success. On any exception it logs,
 * rolls back and rethrows.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelBusinessObserverService", Type = typeof(IChannelBusinessObserverService))]
    public class ChannelBusinessObserverServiceImpl : IChannelBusinessObserverService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This is set from outside through the AppResource attribute. It must be assigned before
        /// UpdateChannel runs, or the first call fails with a NullReferenceException.
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("DataLinkChannelObserverService")]
        public IDataLinkChannelObserverService ChannelService;

        public void UpdateChannel(JToken param)
        {
            log.Debug("修改通道...");
            // BeginTransaction sits before the try, so if it throws there is no rollback and the
            // exception propagates as is.
            SqlSession.BeginTransaction();

            try
            {
                ChannelService.UpdateChannel(param);

                SqlSession.Commit();
            }
            catch (System.Exception ex)
            {
                // The error is logged and rolled back, then rethrown so callers can tell
                // failure from success.
                log.Error(ex, "通道修改失败");
                SqlSession.Rollback();
                throw;
            }
            log.Debug("修改完成");
        }
    }
}
