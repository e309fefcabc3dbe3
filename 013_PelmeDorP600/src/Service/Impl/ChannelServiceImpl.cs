/*
 * Keeps channels in ChannelDbContext and uses one mapper call for updates. AddChannel inserts
 * under a fresh GUID, and delete and get work by primary key or by parent_id. The list read is
 * sorted by order_number, and reads return JSON or null when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelService", Type = typeof(IChannelService))]
    public class ChannelServiceImpl : IChannelService
    {
        [AppResource("ChannelDbContext")]
        public ChannelDbContext ChannelDbContext;

        [AppResource("ChannelMapper")]
        public IChannelMapper ChannelMapper;

        public string AddChannel(JToken param)
        {
            string channelId = null;

            //读入对象
            ChannelEntity channelEntity = param.ToObject<ChannelEntity>();

            // The incoming Id is overwritten; the returned GUID string is the new channel's key.
            channelId = Guid.NewGuid().ToString();
            channelEntity.Id = channelId;
            ChannelDbContext.Add(channelEntity);

            return channelId;
        }

        public void UpdateChannel(JToken param)
        {
            // The whole token goes to the mapper unchanged, so the mapper decides which fields are
            // updated.
            ChannelMapper.UpdateChannel(param);
        }

        public void DeleteChannel(string param)
        {
            ChannelDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteChannelList(string param)
        {
            // Removes every channel whose parent_id matches. Quotes are doubled, and a null param
            // filters on parent_id = ''.
            ChannelDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetChannel(string param)
        {
            JToken channelData = null;

            ChannelEntity channelEntity = ChannelDbContext.SelectByPrimaryKey(param);
            if (channelEntity != null)
            {
                channelData = JObject.FromObject(channelEntity);
            }

            return channelData;
        }
        public JArray GetChannelList(string param)
        {
            JArray channelArray = null;

            // ORDER BY is appended after the closing quote, so rows come back by order_number. For
            // example, parent "a'b" becomes parent_id = 'a''b' ORDER BY order_number.
            List<ChannelEntity> channelList = ChannelDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (channelList != null && channelList.Count > 0)
            {
                channelArray = JArray.FromObject(channelList);
            }

            // Null when no rows match, not an empty array.
            return channelArray;
        }
    }
}
