/*
 * Fetches the network port protocol list of one channel controller, identified by the string
 * parameter, from the database module. A failed request and an empty list give the same result,
 * null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "LOCETHProtocolBuilder", Type = typeof(ILOCETHProtocolBuilder))]
    public class LOCETHProtocolBuilderImpl : ILOCETHProtocolBuilder
    {
        // 获取全局记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JArray GetProtocolList(string param)
        {
            log.Debug("获取通道控制器的网络端口通信协议列表...");

            // 调用数据库模块获取通道控制器的网络端口通信协议列表
            log.Debug("调用数据库模块获取通道控制器的网络端口通信协议列表");
            // Set only by the Success callback and read after Request(). It stays null on error or
            // when the reply is not a JArray.
            JArray protocolJArray = null;
            ServerClient.CreateRequest("/LOC/ETH/GetProtocolList", param)
                .Success((protocolListObject) =>
                {
                    log.Debug("数据库模块成功获取通道控制器的网络端口通信协议列表");
                    protocolJArray = protocolListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道控制器的网络端口通信协议列表");
                })
                .Request();

            log.Debug("获取完成");

            // An empty list is returned as null, so callers see the same value as for a failed
            // request.
            if (protocolJArray != null && protocolJArray.Count > 0)
            {
                return protocolJArray;
            }
            return null;

        }

    }

}
