/*
 * Sends a request to the /Channel/Group/GetHubByParentId route through the injected event server
 * client. It returns the JToken given to the success callback, or null on error or when the
 * payload is not a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkChannelGroupHubAHelper", Type = typeof(IDataLinkChannelGroupHubAHelper))]
    public class DataLinkChannelGroupHubAHelperImpl : IDataLinkChannelGroupHubAHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetHubByParentId(string param)
        {
            log.Debug("获取通道分组集线器...");

            // This starts as null, so any path that never reaches the success callback returns
            // null.
            JToken hubJToken = null;

            log.Debug("调用数据库模块获取通道分组集线器");
            // hubJToken is read right after Request() returns, so this works only if the callbacks
            // have run by then. If the payload is not a JToken, the as cast leaves it null.
            ServerClient.CreateRequest("/Channel/Group/GetHubByParentId", param)
                .Success((hubObject) =>
                {
                    log.Debug("数据库模块成功获取通道分组集线器");
                    hubJToken = hubObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取通道分组集线器");
                })
                .Request();

            // A missing hub is only logged here, and the caller still receives null rather than an
            // exception.
            if (hubJToken == null)
            {
                log.Error("无法获取通道分组集线器");
            }

            log.Debug("获取完成");
            return hubJToken;
        }
    }
}
