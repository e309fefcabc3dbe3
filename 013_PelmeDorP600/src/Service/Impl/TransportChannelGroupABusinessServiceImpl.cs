/*
 * Forwards a group update token unchanged to the injected transport group proxy, adding no
 * transaction, logging or validation.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "TransportChannelGroupABusinessService", Type = typeof(ITransportChannelGroupABusinessService))]
    public class TransportChannelGroupABusinessServiceImpl : ITransportChannelGroupABusinessService
    {
        [AppResource("TransportChannelGroupAProxy")]
        public ITransportChannelGroupAProxy GroupService;

        /// <summary>
        /// GroupService must already be assigned, and any exception from the proxy propagates to
        /// the caller.
        /// </summary>
        public void UpdateGroup(JToken param)
        {
            GroupService.UpdateGroup(param);
        }
    }
}
