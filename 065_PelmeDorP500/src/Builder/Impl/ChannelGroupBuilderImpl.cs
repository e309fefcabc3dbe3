/*
 * Assembles extension modules (channel groups) with their channels. GetModuleList fetches the
 * groups for a LOC id from '/Channel/GetGroupList', and GetModule copies each one and attaches the
 * channels from ChannelBuilder as ChannelList. Each module therefore triggers one channel list
 * request and, through ChannelBuilder, one variable request per channel.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(Name = "ChannelGroupBuilder", Type = typeof(IChannelGroupBuilder))]
    public class ChannelGroupBuilderImpl : IChannelGroupBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelBuilder")]
        public IChannelBuilder ChannelService;
        
        public JArray GetModuleList(string param)
        {
            log.Debug("获取扩展模块列表...");
            JArray moduleJArray = default(JArray);

            JArray moduleJArray2 = default(JArray);
            log.Debug("调用数据库模块获取扩展模块列表");
            // The array is read after Request() returns. A failed or non-array reply leaves
            // moduleJArray2 null, and the method then returns null.
            ServerClient.CreateRequest("/Channel/GetGroupList", param)
                .Success(moduleListObject =>
                {
                    log.Debug("数据库模块成功获取扩展模块列表");
                    moduleJArray2 = moduleListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取扩展模块列表");
                })
                .Request();
            if (moduleJArray2 != null && moduleJArray2.Count > 0)
            {
                moduleJArray = new JArray();
                foreach (var moduleItem in moduleJArray2)
                {
                    var moduleJToken = GetModule(moduleItem);
                    if (moduleJToken != null)
                    {
                        moduleJArray.Add(moduleJToken);
                    }
                }
            }

            log.Debug("获取完成");
            return moduleJArray != null && moduleJArray.Count > 0 ? moduleJArray : null;
        }

        public JToken GetModule(JToken param)
        {
            log.Debug("获取扩展模块...");
            // The copy gets ChannelList only when ChannelBuilder returned a non-empty array,
            // because that builder returns null when there are no channels.
            var moduleJToken = param.DeepClone();

            string moduleId = param.Value<string>("Id");
            var channelJArray = ChannelService.GetChannelList(moduleId);
            if (channelJArray != null && channelJArray.Count > 0)
            {
                moduleJToken["ChannelList"] = channelJArray;
            }

            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
