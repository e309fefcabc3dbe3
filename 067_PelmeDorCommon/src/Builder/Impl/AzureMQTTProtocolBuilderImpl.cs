/*
 * Fetches one Azure MQTT protocol record by its parent id through the event-server client. The
 * request goes to the /MQTT/Azure/GetProtocolByParentId route, which the protocol controller
 * exposes, and the method returns the JSON that comes back, or null.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(
        Name = "AzureMQTTProtocolBuilder",
        Type = typeof(IAzureMQTTProtocolBuilder)
    )]
    public class AzureMQTTProtocolBuilderImpl : IAzureMQTTProtocolBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetProtocolByParentId(string param)
        {
            log.Debug("获取微软MQTT协议...");

            // Starts null and is set only by the Success callback. The value is read right after
            // Request(), so a failed call, an empty result or a payload that is not a JToken all
            // yield null.
            JToken protocolJToken = null;
            log.Debug("调用数据库模块获取微软MQTT协议");
            ServerClient.CreateRequest(
                "/MQTT/Azure/GetProtocolByParentId",
                param
                )
                .Success(protocolObject =>
                {
                    log.Debug("数据库模块成功获取微软MQTT协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取微软MQTT协议");
                })
                .Request();

            if(protocolJToken == null)
            {
                log.Error("无法获取微软MQTT协议");
            }

            log.Debug("获取完成");

            return protocolJToken;
        }
    }
}
