/*
 * Fetches a protocol list from the /LOC/COM endpoint, passing the string parameter through and
 * returning the array it answers with.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Builder.Impl
{
    [AppService(Name = "LOCCOMProtocolBuilder", Type = typeof(ILOCCOMProtocolBuilder))]
    public class LOCCOMProtocolBuilderImpl : ILOCCOMProtocolBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static ILogger log = LogManager.GetCurrentClassLogger();

        public JArray GetProtocolList(string param)
        {
            log.Debug("获取通道控制器的串行端口通信协议列表...");

            JArray protocolJArray = null;

            log.Debug("调用数据库模块获取通道控制器的串行端口通信协议列表");
            ServerClient.CreateRequest("/LOC/COM/GetProtocolList", param)
                .Success(delegate (object protocolListObject)
                {
                    log.Debug("数据库模块成功获取通道控制器的串行端口通信协议列表");
                    // A result that is not a JArray becomes null through the as cast.
                    protocolJArray = protocolListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功获取通道控制器的串行端口通信协议列表");
                })
                .Request();
            log.Debug("获取完成");

            // An empty array is turned into null too, so callers get null for an error, a
            // non-array result or zero protocols, and any non-null result has at least one entry.
            if (protocolJArray != null && protocolJArray.Count > 0)
            {
                return protocolJArray;
            }

            return null;
        }
    }
}
