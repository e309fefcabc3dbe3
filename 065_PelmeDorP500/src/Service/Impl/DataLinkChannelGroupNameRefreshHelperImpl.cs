/*
 * Requests a generated channel group name from the configuration module at
 * /Config/Channel/Group/Name/Generate through the event server client, and returns the reply as a
 * JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "DataLinkChannelGroupNameRefreshHelper", Type = typeof(IDataLinkChannelGroupNameRefreshHelper))]
    public class DataLinkChannelGroupNameRefreshHelperImpl : IDataLinkChannelGroupNameRefreshHelper {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;

        public JToken Generate(JToken param) {
            log.Debug("生成通道分组名称...");
            JToken nameJToken = null;  // 名称
            log.Debug("调用配置模块生成通道分组名称");
            ServerClient.CreateRequest("/Config/Channel/Group/Name/Generate", param)
                .Success(delegate (object nameObject) {
                    log.Debug("配置模块成功生成通道分组名称");
                    nameJToken = nameObject as JToken;
                }).Error(delegate (Exception ex) {
                    log.Error(ex, "配置模块未能成功生成通道分组名称");
                }).Request();
            log.Debug("生成完成");
            // The value is read right after Request(), so it is set only if Success has already
            // run with a JToken reply; an error or any other reply type leaves null.
            return nameJToken;
        }
    }
}
