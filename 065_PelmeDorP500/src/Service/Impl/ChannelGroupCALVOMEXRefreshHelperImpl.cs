/*
 * Forwards the caller's JSON payload unchanged to the /CALVOMEX/UpdateGroup endpoint through the
 * event bus client and logs the outcome. DataLinkChannelGroupRefreshServiceImpl calls it for each
 * regenerated channel group.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelGroupCALVOMEXRefreshHelper", Type = typeof(IChannelGroupCALVOMEXRefreshHelper))]
    public class ChannelGroupCALVOMEXRefreshHelperImpl : IChannelGroupCALVOMEXRefreshHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region Event Bus

        [AppResource]
        public IEventServerClient ServerClient;

        #endregion


        /// <summary>
        /// The caller builds the payload with DataId, Name and Description. A failed request is
        /// only logged, and nothing is returned to the caller.
        /// </summary>
        public void UpdateGroup(JToken param)
        {
            log.Debug("修改通道分组的全局分组...");

            log.Debug("调用全局变量管理模块修改通道分组的全局分组");
            ServerClient.CreateRequest("/CALVOMEX/UpdateGroup", param)
                .Success(_ => {
                    log.Debug("全局变量管理模块成功修改通道分组的全局分组");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量管理模块未能成功修改通道分组的全局分组");
                })
                .Request();
            
            log.Debug("修改完成");
        }
    }
}
