/*
 * Forwards a variable update to the ChannelVariableObserverMapper, reading VariableId, Name, the
 * OPC flag and Description from the JSON parameter; it differs from the refresh variant only by
 * passing the OPC flag.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelVariableObserverService", Type = typeof(IChannelVariableObserverService))]
    public class ChannelVariableObserverServiceImpl : IChannelVariableObserverService
    {
        [AppResource("ChannelVariableObserverMapper")] public IChannelVariableObserverMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            var id = param.Value<string>("VariableId");
            var name = param.Value<string>("Name");
            var opc = param.Value<bool>("OPC");
            var description = param.Value<string>("Description");
            VariableMapper.UpdateVariable(id, name, opc, description);
        }
    }
}
