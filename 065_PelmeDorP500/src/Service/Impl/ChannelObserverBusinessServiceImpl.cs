/*
 * Forwards a channel update, unchanged, to the injected DataLinkChannelObserverService, which must
 * be set in ChannelService before UpdateChannel runs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "ChannelObserverBusinessService", Type = typeof(IChannelObserverBusinessService))]
    public class ChannelObserverBusinessServiceImpl : IChannelObserverBusinessService {
        [AppResource("DataLinkChannelObserverService")]
        public IDataLinkChannelObserverService ChannelService;

        public void UpdateChannel(JToken param) {
            ChannelService.UpdateChannel(param);
        }
    }
}
