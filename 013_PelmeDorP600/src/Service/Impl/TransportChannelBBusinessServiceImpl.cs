/*
 * Passes a JSON array of channels straight to the injected transport channel service's
 * UpdateChannelList, with no transaction or checks here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "TransportChannelBBusinessService", Type = typeof(ITransportChannelBBusinessService))]
    public class TransportChannelBBusinessServiceImpl : ITransportChannelBBusinessService
    {
        [AppResource("TransportChannelBService")]
        public ITransportChannelBService ChannelService;

        /// <summary>
        /// ChannelService must be assigned via AppResource first, and exceptions from it reach the
        /// caller unchanged.
        /// </summary>
        public void UpdateChannelList(JArray param)
        {
            ChannelService.UpdateChannelList(param);
        }
    }
}
