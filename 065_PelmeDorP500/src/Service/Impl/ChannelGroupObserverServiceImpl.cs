/*
 * Passes a group rename through to the ChannelGroupObserverMapper, taking the group id from
 * GroupId and the new name from Name; nothing is checked or returned.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelGroupObserverService", Type = typeof(IChannelGroupObserverService))]
    public class ChannelGroupObserverServiceImpl : IChannelGroupObserverService
    {
        [AppResource("ChannelGroupObserverMapper")] public IChannelGroupObserverMapper GroupMapper;

        public void UpdateName(JToken param)
        {
            var id = param.Value<string>("GroupId");
            var name = param.Value<string>("Name");
            GroupMapper.UpdateName(id, name);
        }
    }
}
