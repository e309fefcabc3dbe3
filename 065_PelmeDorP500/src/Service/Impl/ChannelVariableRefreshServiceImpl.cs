/*
 * Forwards a variable refresh to the ChannelVariableRefreshMapper with the VariableId, Name and
 * Description from the JSON parameter, passing no OPC flag and performing no checks.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelVariableRefreshService", Type = typeof(IChannelVariableRefreshService))]
    public class ChannelVariableRefreshServiceImpl : IChannelVariableRefreshService
    {
        [AppResource("ChannelVariableRefreshMapper")] public IChannelVariableRefreshMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            var id = param.Value<string>("VariableId");
            var name = param.Value<string>("Name");
            var description = param.Value<string>("Description");
            VariableMapper.UpdateVariable(id, name, description);
        }
    }
}
