/*
 * Passes a module update straight through to the injected DataLinkChannelGroupObserverService with
 * no checks or changes of its own; GroupService must be set before UpdateModule is called.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "ChannelGroupObserverBusinessService", Type = typeof(IChannelGroupObserverBusinessService))]
    public class ChannelGroupObserverBusinessServiceImpl : IChannelGroupObserverBusinessService {
        [AppResource("DataLinkChannelGroupObserverService")]
        public IDataLinkChannelGroupObserverService GroupService;

        public void UpdateModule(JToken param) {
            GroupService.UpdateModule(param);
        }
    }
}
