/*
 * Forwards a channel's ChannelId, Name and Description from a JSON token to the refresh mapper.
 * Unlike the observer variant, it carries no OPC flag.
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
    [AppService(Name = "ChannelRefreshService", Type = typeof(IChannelRefreshService))]
    public class ChannelRefreshServiceImpl : IChannelRefreshService
    {
        [AppResource("ChannelRefreshMapper")]
        public IChannelRefreshMapper ChannelMapper;

        public void UpdateChannel(JToken param)
        {
            //ID
            string channelId = param.Value<string>("ChannelId");
            //名称
            string name = param.Value<string>("Name");
            //描述
            string description = param.Value<string>("Description");

            // Absent keys are passed through as null; the method returns nothing.
            ChannelMapper.UpdateChannel(channelId, name, description);
        }
    }
}
