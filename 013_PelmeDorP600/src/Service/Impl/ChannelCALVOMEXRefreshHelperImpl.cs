/*
 * Passes a channel's global-variable update to the event server at
 * "/CALVOMEX/Refresh/UpdateVariable" and logs the outcome. The channel refresh services in these
 * files call it after renaming a channel, so the variable gets the same name and description as
 * the channel.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(
        Name = "ChannelCALVOMEXRefreshHelper",
        Type = typeof(IChannelCALVOMEXRefreshHelper)
    )]
    public class ChannelCALVOMEXRefreshHelperImpl : IChannelCALVOMEXRefreshHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void UpdateVariable(JToken param)
        {
            log.Debug("修改通道的全局变量...");
            log.Debug("调用全局变量模块修改通道的全局变量");
            // The request body is the caller's object as given: DataId, Name and Description in
            // these files. An error is only logged, so callers carry on whether or not the update
            // succeeded.
            ServerClient.CreateRequest("/CALVOMEX/Refresh/UpdateVariable", param)
                .Success(_ => {
                    log.Debug("全局变量模块成功修改通道的全局变量");
                })
                .Error(ex => {
                    log.Error(ex, "全局变量模块未能成功修改通道的全局变量");
                })
                .Request();
            log.Debug("修改完成");
        }
    }
}
