using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Stores the channels (channels) of a channel group, keyed by the group's ID.
    /// </summary>
    [AppService(Name = "ChannelService", Type = typeof(IChannelService))]
    public class ChannelServiceImpl : IChannelService
    {
        [AppResource("ChannelDbContext")]
        public ChannelDbContext ChannelDbContext;

        [AppResource("ChannelMapper")]
        public IChannelMapper ChannelMapper;

        public string AddChannel(JToken param)
        {
            var entity = param.ToObject<ChannelEntity>();
            // A new GUID always replaces any Id in the input.
            entity.Id = Guid.NewGuid().ToString();
            ChannelDbContext.Add(entity);
            return entity.Id;
        }

        /// <summary>
        /// Takes ChannelId, ChannelType and OPC (TransportDefaultChannelServiceImpl).
        /// </summary>
        public void UpdateChannel(JToken param)
        {
            ChannelMapper.UpdateChannel(param.Value<string>("ChannelId"), param.Value<string>("ChannelType"), param.Value<bool>("OPC"));
        }

        public void DeleteChannel(string param)
        {
            ChannelDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteChannelList(string param)
        {
            ChannelDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetChannel(string param)
        {
            var entity = ChannelDbContext.SelectByPrimaryKey(param);
            return entity == null ? null : JObject.FromObject(entity);
        }

        /// <summary>
        /// The group's channels in their order; null, never an empty array, when there are none.
        /// </summary>
        public JArray GetChannelList(string param)
        {
            var entities = ChannelDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            return entities != null && entities.Count > 0 ? JArray.FromObject(entities) : null;
        }
    }
}
