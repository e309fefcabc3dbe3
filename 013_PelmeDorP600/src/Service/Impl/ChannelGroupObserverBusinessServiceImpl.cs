/*
 * Passes a module update straight to the injected data-link group observer service. It adds no
 * transaction, logging or checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelGroupObserverBusinessService", Type = typeof(IChannelGroupObserverBusinessService))]
    public class ChannelGroupObserverBusinessServiceImpl : IChannelGroupObserverBusinessService
    {
        [AppResource("DataLinkChannelGroupObserverService")]
        public IDataLinkChannelGroupObserverService GroupService;

        public void UpdateModule(JToken param)
        {
            // GroupService must already be assigned through AppResource, or this call throws a
            // NullReferenceException.
            GroupService.UpdateModule(param);
        }
    }
}
