/*
 * Forwards a channel's ChannelId, Name, OPC flag and Description from a JSON token to the observer
 * mapper in a single update call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P600.Dao;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelObserverService", Type = typeof(IChannelObserverService))]
    public class ChannelObserverServiceImpl : IChannelObserverService
    {
        [AppResource("ChannelObserverMapper")]
        public IChannelObserverMapper ChannelMapper;

        public void UpdateChannel(JToken param)
        {
            //通道ID
            string channelId = param.Value<string>("ChannelId");
            //名称
            string name = param.Value<string>("Name");
            //OPC
            Boolean opc = param.Value<Boolean>("OPC");
            //描述
            string description = param.Value<string>("Description");

            ChannelMapper.UpdateChannel(channelId, name, opc, description);
        }
    }
}
