/*
 * Forwards a channel refresh to the ChannelRefreshMapper with the ChannelId, Name and Description
 * taken from the JSON parameter; no OPC flag is read, and the values are passed on without checks.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelRefreshService", Type = typeof(IChannelRefreshService))]
    public class ChannelRefreshServiceImpl : IChannelRefreshService
    {
        [AppResource("ChannelRefreshMapper")] public IChannelRefreshMapper ChannelMapper;

        public void UpdateChannel(JToken param)
        {
            var id = param.Value<string>("ChannelId");
            var name = param.Value<string>("Name");
            var description = param.Value<string>("Description");
            ChannelMapper.UpdateChannel(id, name, description);
        }
    }
}
