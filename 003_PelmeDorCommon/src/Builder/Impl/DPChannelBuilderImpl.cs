/*
 * Fetches the DP channel list for a parse group by sending a request through the injected event
 * server client and returning the JSON array it answers with. The request path has the same form
 * as the GetChannelList route that DPChannelController exposes under /DP.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// DP通道构建器实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPChannelBuilder" },
        Types = new Type[] { typeof(IDPChannelBuilder) }
    )]
    public class DPChannelBuilderImpl : IDPChannelBuilder
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 绑定事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取DP通道列表
        /// </summary>
        /// <param name="param">解析组ID</param>
        /// <returns>DP通道列表</returns>
        public JArray GetChannelList(String param)
        {
            log.Debug("调用数据库模块获取DP通道列表");
            JArray channelJArray = null;
            this.ServerClient.CreateRequest("/DP/GetChannelList", param)
            .Success((channelListObject) =>
            {
                log.Debug("数据库模块成功获取DP通道列表");
                // The as cast leaves the array null when the answer is not a JArray, which leads
                // to a null return.
                channelJArray = channelListObject as JArray;
            }).Error((ex) =>
            {
                // A failed request is rethrown as a new exception, with the original one kept as
                // its inner exception.
                throw new Exception("数据库模块未能成功获取DP通道列表", ex);
            }).Request();
            // The result is read right after Request(), so it is set only if the Success callback
            // has run by then. An empty array is also returned as null, so callers need to test
            // only for null.
            if (channelJArray != null && channelJArray.Count > 0)
            {
                return channelJArray;
            }
            return null;
        }
    }
}
