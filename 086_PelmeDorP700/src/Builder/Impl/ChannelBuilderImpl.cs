/*
 * Fetches a module's channel list from the database module over the event server client and
 * attaches each analog-input channel's fault status variable. GetChannelList sends the module
 * identifier to /ChannelView/GetChannelList and passes every returned entry to GetChannel.
 * GetChannel edits the entry in place, so the returned array carries any added StatusVariable
 * fields. Both methods share only the injected ServerClient.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P700.Builder.Impl
{
    /// <summary>
    /// P700通道构建实现
    /// </summary>
    [AppService(
        Names = new string[] { "ChannelBuilder" },
        Types = new Type[] { typeof(IChannelBuilder) }
    )]
    public class ChannelBuilderImpl : IChannelBuilder
    {
        /// <summary>
        /// 通信客户端，连接至数据库控制器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // 日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取扩展模块通道列表
        /// </summary>
        /// <param name="param">扩展模块标识</param>
        /// <returns>扩展模块通道列表</returns>
        public JArray GetChannelList(string param)
        {
            // 获取通道列表
            log.Debug("调用数据库模块获取通道列表");
            // Stays null unless the Success callback sets it. A reply that is not a JArray also
            // leaves it null.
            JArray channelJArray = null;
            ServerClient.CreateRequest("/ChannelView/GetChannelList", param)
                .Success((channelListObject) =>
                {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取通道列表", ex);
                })
                .Request();
            // A missing or empty list returns null rather than an empty array, so callers must
            // test for null.
            if (channelJArray != null && channelJArray.Count > 0)
            {
                foreach(JToken channel_info in channelJArray)
                {
                    // The return value is discarded because GetChannel changes the same JToken
                    // object that sits in the array.
                    GetChannel(channel_info);
                }
                return channelJArray;
            }
            else
            {
                return null;
            }
        }

        // Only entries whose Category is exactly "AI" trigger a request. Any other category,
        // including a missing one, is returned untouched.
        public JToken GetChannel(JToken param)
        {
            string category = param.Value<string>("Category");
            if(category == "AI")
            {
                string channelId = param.Value<string>("Id");

                log.Debug("获取通道故障标志变量");
                JToken variableJToken = null;
                ServerClient.CreateRequest("/ChannelStatusVariable/GetVariableByParentId", channelId)
                    .Success((variableObject) =>
                    {
                        log.Debug("成功获取通道故障标志变量");
                        variableJToken = variableObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        throw new Exception("无法获取通道故障标志变量", ex);
                    })
                    .Request();
                // A null or non-JToken reply leaves the entry without a StatusVariable key instead
                // of setting it to null.
                if (variableJToken != null)
                {
                    param["StatusVariable"] = variableJToken;
                }
            }
            return param;
        }
    }
}
