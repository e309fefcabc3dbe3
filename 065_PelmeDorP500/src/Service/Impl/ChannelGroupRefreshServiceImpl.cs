/*
 * Forwards a group refresh to the ChannelGroupRefreshMapper, reading GroupId, Name and Description
 * from the JSON parameter and passing them on unchanged; unlike the observer variant it also
 * carries the description.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelGroupRefreshService", Type = typeof(IChannelGroupRefreshService))]
    public class ChannelGroupRefreshServiceImpl : IChannelGroupRefreshService
    {
        [AppResource("ChannelGroupRefreshMapper")] public IChannelGroupRefreshMapper GroupMapper;

        public void UpdateGroup(JToken param)
        {
            var id = param.Value<string>("GroupId");
            var name = param.Value<string>("Name");
            var description = param.Value<string>("Description");
            GroupMapper.UpdateGroup(id, name, description);
        }
    }
}
