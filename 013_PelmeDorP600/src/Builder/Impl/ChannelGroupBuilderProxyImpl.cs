/*
 * Turns the channel groups under one parent into a list of fully built groups. GetGroupList asks
 * the database module for the raw group records and tags each with its index in that reply. It
 * sends a record to the DX builder when its Category is "DX", or to the general group builder
 * otherwise, and collects the results in reply order.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "ChannelGroupBuilderProxy", Type = typeof(IChannelGroupBuilderProxy))]
    public class ChannelGroupBuilderProxyImpl : IChannelGroupBuilderProxy
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelGroupBuilder")]
        public IChannelGroupBuilder GroupBuilder;

        [AppResource("DXChannelGroupBuilder")]
        public IDXChannelGroupBuilder DXGroupBuilder;

        public JArray GetGroupList(string param)
        {
            log.Debug("获取通道分组列表...");

            // Stays null unless the reply holds at least one group, so an empty, failed or
            // non-array reply makes the method return null.
            JArray groupArray = null;

            // 调用数据库模块获取通道分组列表
            log.Debug("调用数据库模块获取通道分组列表");
            JArray groupJArray = null;
            ServerClient.CreateRequest("/Channel/GetGroupList", param)
                .Success((groupListObject) =>
                {
                    log.Debug("数据库模块成功获取通道分组列表");
                    groupJArray = groupListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道分组列表");
                })
                .Request();
            if (groupJArray != null && groupJArray.Count > 0)
            {
                int count = groupJArray.Count;
                groupArray = new JArray();

                for (int i=0;i < count;i++)
                {
                    JToken grouping = groupJArray[i];
                    // The index is written on the raw record before building, so the built copy
                    // carries it. For example, the third group in the reply gets OrderNumber 2.
                    grouping["OrderNumber"] = i;
                    JToken groupJToken = null;
                    string category = grouping.Value<string>("Category");
                    // Only the exact string "DX" takes the DX path; every other category,
                    // including unknown ones, goes to GroupBuilder.
                    if (category == "DX") {
                        groupJToken = DXGroupBuilder.GetGroup(grouping);
                    }
                    else
                    {
                        groupJToken = GroupBuilder.GetGroup(grouping);
                    }
                    groupArray.Add(groupJToken);
                }
            }

            log.Debug("获取完成");

            if (groupArray != null && groupArray.Count > 0)
            {
                return groupArray;
            }
            return null;
        }

    }

}
