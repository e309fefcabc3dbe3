/*
 * Fetches the channel list of one channel group from the database module through the event-server
 * client. The Success callback stores the reply, and the code checks it once Request() has been
 * called. An empty list, a reply that is not a JArray, or a failed request all make the method
 * return null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "ChannelBuilder", Type = typeof(IChannelBuilder))]
    public class ChannelBuilderImpl : IChannelBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetChannelList(string param)
        {
            log.Debug("获取通道列表...");

            // 调用数据库模块获取通道列表
            log.Debug("调用数据库模块获取通道列表");
            JArray channelJArray = null;
            // The parameter string is sent as is, and callers pass a group Id. channelJArray is
            // read only after Request(), so it holds the reply only if Success has run by then; on
            // error it stays null.
            ServerClient.CreateRequest("/Channel/GetChannelList", param)
                .Success((channelListObject) =>
                {
                    log.Debug("数据库模块成功获取通道列表");
                    channelJArray = channelListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道列表");
                })
                .Request();

            log.Debug("获取完成");

            if (channelJArray != null && channelJArray.Count > 0)
            {
                return channelJArray;
            }
            return null;
        }

    }

}
