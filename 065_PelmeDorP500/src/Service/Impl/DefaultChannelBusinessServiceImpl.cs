/*
 * Passes the whole channel array through to the transport default channel service, which does all
 * the work; ChannelService must be injected before UpdateChannelList is used.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "DefaultChannelBusinessService", Type = typeof(IDefaultChannelBusinessService))]
    public class DefaultChannelBusinessServiceImpl : IDefaultChannelBusinessService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportDefaultChannelService")]
        public ITransportDefaultChannelService ChannelService;

        public void UpdateChannelList(JArray param) {
            ChannelService.UpdateChannelList(param);
        }
    }
}
