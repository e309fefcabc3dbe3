/*
 * Unpacks a request holding a ParentId and a ChannelList array, and hands the list, together with
 * a fresh object carrying only ParentId, to the transport DI510 channel service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "DI510ChannelBusinessService", Type = typeof(IDI510ChannelBusinessService))]
    public class DI510ChannelBusinessServiceImpl : IDI510ChannelBusinessService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportDI510ChannelService")]
        public ITransportDI510ChannelService ChannelService;

        public void UpdateChannelList(JToken param) {
            log.Debug("修改DI510通道列表...");
            string groupId = param.Value<string>("ParentId");  // 父级标识
            JArray channelJArray = param["ChannelList"] as JArray;  // DI510通道列表
            // A missing ChannelList, one that is not an array, or an empty array skips the update
            // entirely, leaving only the log lines.
            if (channelJArray != null && channelJArray.Count > 0) {
                JToken paramData = new JObject();
                paramData["ParentId"] = groupId;
                ChannelService.UpdateChannelList(paramData, channelJArray);
            }
            log.Debug("修改完成");
        }
    }
}
