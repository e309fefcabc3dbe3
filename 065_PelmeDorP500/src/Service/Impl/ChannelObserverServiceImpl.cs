/*
 * Forwards a channel update to the ChannelObserverMapper, reading ChannelId, Name, the OPC flag
 * and Description from the JSON parameter; the OPC flag is what separates it from the refresh
 * variant, which passes no OPC value.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelObserverService", Type = typeof(IChannelObserverService))]
    public class ChannelObserverServiceImpl : IChannelObserverService
    {
        [AppResource("ChannelObserverMapper")] public IChannelObserverMapper ChannelMapper;

        public void UpdateChannel(JToken param)
        {
            var id = param.Value<string>("ChannelId");
            var name = param.Value<string>("Name");
            var opc = param.Value<bool>("OPC");
            var description = param.Value<string>("Description");
            ChannelMapper.UpdateChannel(id, name, opc, description);
        }
    }
}
