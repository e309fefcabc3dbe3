/*
 * Assembles channel records with their variables. GetChannelList fetches the raw channels for a
 * parent id from '/Channel/GetChannelList', and GetChannel copies each one and attaches the list
 * from ChannelVariableBuilder as VariableList. ChannelGroupBuilderImpl passes a module id in here,
 * and the variable builder is called once per channel.
 */
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(Name = "ChannelBuilder", Type = typeof(IChannelBuilder))]
    public class ChannelBuilderImpl : IChannelBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelVariableBuilder")]
        public IChannelVariableBuilder VariableBuilder;
        
        public JArray GetChannelList(string param)
        {
            log.Debug("获取通道列表...");
            JArray channelJArray = null;

            log.Debug("调用数据库模块获取通道列表");
            JArray channelJArray2 = null;
            // The result is read right after Request(), so this relies on the Success callback
            // having run by then. On an error or a non-array reply, channelJArray2 stays null and
            // the method returns null.
            ServerClient.CreateRequest("/Channel/GetChannelList", param)
                .Success(channelListObject =>
                {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray2 = channelListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                })
                .Request();
            if (channelJArray2 != null && channelJArray2.Count > 0)
            {
                channelJArray = new JArray();
                foreach (var channelItem in channelJArray2)
                {
                    var channelJToken = GetChannel(channelItem);
                    if (channelJToken != null) 
                    {
                        channelJArray.Add(channelJToken);
                    }
                }
            }

            log.Debug("获取完成");
            // An empty result is reported as null, never as an empty array; for example, zero rows
            // from the database give null.
            return channelJArray != null && channelJArray.Count > 0 ? channelJArray : null;
        }

        public JToken GetChannel(JToken param)
        {
            log.Debug("获取通道...");
            // Cloning leaves the caller's token untouched. VariableList is added only when the
            // channel has at least one variable, so a channel with none has no such key.
            var channelJToken = param.DeepClone();

            string channelId = param.Value<string>("Id");
            var variableJArray = VariableBuilder.GetVariableList(channelId);
            if (variableJArray != null && variableJArray.Count > 0)
            {
                channelJToken["VariableList"] = variableJArray;
            }

            log.Debug("获取完成");
            return channelJToken;
        }
    }
}
