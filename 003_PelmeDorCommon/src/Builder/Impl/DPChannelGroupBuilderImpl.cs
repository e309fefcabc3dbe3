/*
 * Loads the modules under a parent id from the event server and attaches each module's channels.
 * GetModuleList fetches the array through /DP/GetGroupList and then calls GetModule on every
 * element. GetModule looks up channels by the element's Id through the injected channel builder
 * and stores them under ChannelList. The tokens are changed in place. An empty or missing result
 * gives null, and a request error is raised as a new Exception that wraps it.
 */
using System;
using NLog;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Builder;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Names = new[] { "DPChannelGroupBuilder" }, Types = new[] { typeof(IDPChannelGroupBuilder) })]
    public class DPChannelGroupBuilderImpl : IDPChannelGroupBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DPChannelBuilder")]
        public IDPChannelBuilder ChannelBuilder;

        //获取DP扩展模块列表
        public JArray GetModuleList(string param)
        {
            //调用数据库模块获取DP扩展模块列表
            log.Debug("调用数据库模块获取DP扩展模块列表");
            JArray groupJArray = null;
            ServerClient.CreateRequest("/DP/GetGroupList", param)
                .Success(delegate (object groupListObject)
                 {
                     log.Debug("数据库模块成功获取DP扩展模块列表");
                     groupJArray = groupListObject as JArray;
                 })
                .Error(delegate (Exception ex)
                 {
                     throw new Exception("数据库模块未能成功获取DP扩展模块列表", ex);
                 })
                .Request();

            // An empty array is returned as null, so callers must test for null, not only Count.
            if (groupJArray != null && groupJArray.Count > 0)
            {
                var groupCount = groupJArray.Count;
                for (var i = 0; i < groupCount; i++)
                {
                    var groupJToken = groupJArray[i];
                    //获取通道
                    GetModule(groupJToken);
                }
                return groupJArray;
            }
            else
            {
                return null;
            }
        }

        //获取DP扩展模块
        public JToken GetModule(JToken param)
        {
            var id = param.Value<string>("Id");
            //获取通道列表
            var channelJArray = ChannelBuilder.GetChannelList(id);
            if (channelJArray != null && channelJArray.Count > 0)
            {
                // ChannelList is set only when channels exist, so consumers must handle the key
                // being absent.
                param["ChannelList"] = channelJArray;
            }
            return param;
        }
    }
}
