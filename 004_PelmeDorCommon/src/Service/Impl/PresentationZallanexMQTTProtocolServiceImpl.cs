/*
 * Fetches the protocol stored under a parent id from the /MQTT/Zallanex storage route and decrypts
 * its Password with the "ZallanexMQTT" key, the key used when passwords are encrypted on add and
 * update. It returns the token otherwise unchanged. Failures only produce log entries and a null
 * result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 表现施耐德MQTT协议服务.
    /// </summary>
    [AppService(Name = "PresentationZallanexMQTTProtocolService", Type = typeof(IPresentationZallanexMQTTProtocolService))]
    public class PresentationZallanexMQTTProtocolServiceImpl : IPresentationZallanexMQTTProtocolService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 后台服务器连接.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// MQTT加密器.
        /// </summary>
        [AppResource("MQTT.Encryptor")]
        public IEncryptor Encryptor;

        public JToken GetProtocolByParentId(string param)
        {
            log.Debug("获取施耐德MQTT协议...");

            log.Debug("调用数据库模块获取施耐德MQTT协议");
            JToken protocolJToken = null;
            ServerClient.CreateRequest("/MQTT/Zallanex/GetProtocolByParentId", param)
            .Success((protocolObject) =>
            {
                log.Debug("数据库模块成功获取施耐德MQTT协议");
                protocolJToken = protocolObject as JToken;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取施耐德MQTT协议");
            })
            .Request();

            // Null here covers both a failed request and a result that was not a JToken.
            if (protocolJToken != null)
            {
                string password = protocolJToken.Value<string>("Password");
                // An empty stored password is returned as it is, without calling Decrypt.
                if (!string.IsNullOrEmpty(password))
                {
                    password = Encryptor.Decrypt(password, "ZallanexMQTT");
                    // The token is changed in place, and the caller receives plaintext.
                    protocolJToken["Password"] = password;
                }
            }
            else
            {
                log.Error("无法获取施耐德MQTT协议");
            }

            log.Debug("获取完成");
            return protocolJToken;
        }
    }
}
