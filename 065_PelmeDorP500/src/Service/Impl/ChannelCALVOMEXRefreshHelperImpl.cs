/*
 * Forwards the caller's JSON payload unchanged to the /CALVOMEX/Refresh/UpdateVariable endpoint
 * through the event bus client, then logs whether the call succeeded.
 * DataLinkChannelRefreshServiceImpl calls it once for each channel it renames.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelCALVOMEXRefreshHelper", Type = typeof(IChannelCALVOMEXRefreshHelper))]
    public class ChannelCALVOMEXRefreshHelperImpl : IChannelCALVOMEXRefreshHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        /// <summary>
        /// Filled in by the application container through AppResource. UpdateVariable uses it
        /// without a null check, so it must be injected before the first call.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion


        public void UpdateVariable(JToken param)
        {
            log.Debug("修改通道的全局变量...");

            log.Debug("调用全局变量管理模块修改通道的全局变量");
            ServerClient.CreateRequest("/CALVOMEX/Refresh/UpdateVariable", param)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功修改通道的全局变量");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功修改通道的全局变量");
                })
                .Request();

            log.Debug("修改完成");
        }
    }
}
