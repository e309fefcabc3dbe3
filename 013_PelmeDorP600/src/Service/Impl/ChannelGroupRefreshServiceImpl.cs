/*
 * Passes a group's new name and description from a JSON token to the refresh mapper, keyed by
 * GroupId.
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
    [AppService(Name = "ChannelGroupRefreshService", Type = typeof(IChannelGroupRefreshService))]
    public class ChannelGroupRefreshServiceImpl : IChannelGroupRefreshService
    {
        [AppResource("ChannelGroupRefreshMapper")]
        public IChannelGroupRefreshMapper GroupMapper;

        public void UpdateGroup(JToken param)
        {
            //分组ID
            string groupId = param.Value<string>("GroupId");
            //名称
            string name = param.Value<string>("Name");
            //描述
            string description = param.Value<string>("Description");

            // Absent keys arrive at the mapper as null; nothing is validated or returned.
            GroupMapper.UpdateGroup(groupId, name, description);
        }
    }
}
