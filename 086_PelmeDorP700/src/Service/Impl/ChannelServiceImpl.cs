/*
 * Maps JSON to channel entities for insert and update, and returns single channels or the channels
 * of a parent as JSON; there is no delete operation. Inserts always get a new GUID id.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(IChannelService) }, Names = new string[] { "ChannelService" })]
    public class ChannelServiceImpl : IChannelService
    {
        [AppResource("ChannelDbContext")]
        public ChannelDbContext ChannelDbContext = null;

        public string AddChannel(JToken param)
        {
            string id = null;
            ChannelEntity channelEntity = param.ToObject<ChannelEntity>();
            id = Guid.NewGuid().ToString();
            // Replaces any Id from the JSON; the generated id is returned.
            channelEntity.Id = id;
            this.ChannelDbContext.Add(channelEntity);
            return id;
        }

        public void UpdateChannel(JToken param)
        {
            ChannelEntity channelEntity = param.ToObject<ChannelEntity>();
            this.ChannelDbContext.Update(channelEntity);
        }

        public JToken GetChannel(string param)
        {
            JToken jToken = null;
            var channelEntity = this.ChannelDbContext.SelectByPrimaryKey(param);
            if (channelEntity != null)
            {
                jToken = JObject.FromObject(channelEntity);
            }
            return jToken;
        }

        public JArray GetChannelList(string param)
        {
            JArray jArray = null;
            // Null becomes empty and single quotes are doubled before the value is spliced into
            // the where clause.
            string parentId = (param ?? string.Empty).Replace("'", "''");
            // Rows come back in order_number order, and no status filter applies here, unlike the
            // group list.
            var ioModuleEntities = this.ChannelDbContext.SelectByWhere("parent_id = '" + parentId + "' ORDER BY order_number");  
            // No rows gives null rather than an empty array.
            if (ioModuleEntities != null && ioModuleEntities.Count > 0)
            {
                jArray = JArray.FromObject(ioModuleEntities);
            }
            return jArray;
        }
    }
}
