/*
 * Fetches the protocol record stored under a parent id through the
 * /MQTT/Zallanex/GetProtocolByParentId route and prepares it for a caller that needs the plaintext
 * password and an argument list. The stored Password is decrypted and written back into the same
 * token. An ArgumentList array holding only the ClientId is then added. When the lookup fails,
 * null is returned and the failure is only logged.
 */
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System.Collections.Generic;
using Mimevan.Tools.Encryption;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// 施耐德MQTT协议创造器实现类.
    /// </summary>
    [AppService(Name = "ZallanexMQTTProtocolBuilder", Type = typeof(IZallanexMQTTProtocolBuilder))]
    public class ZallanexMQTTProtocolBuilderImpl : IZallanexMQTTProtocolBuilder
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
            // The parent id is passed through unchanged, and the callbacks below are the only
            // place protocolJToken is set.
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

            // protocolJToken is still null here if the request failed or the result was not a
            // JToken.
            if (protocolJToken != null)
            {
                string password = protocolJToken.Value<string>("Password");
                // Null or empty passwords skip Decrypt and are returned as they are.
                if (password != null && password.Length > 0)
                {
                    // The "ZallanexMQTT" key must match the one used in Encrypt, or the stored
                    // passwords cannot be decrypted.
                    password = Encryptor.Decrypt(password, "ZallanexMQTT");
                    // Writes into the returned token itself, so the caller gets plaintext rather
                    // than ciphertext.
                    protocolJToken["Password"] = password;
                }

                // Value<string> yields null when ClientId is absent.
                string clientId = protocolJToken.Value<string>("ClientId");

                List<string> argumentsList = new List<string>();
                argumentsList.Add(clientId);

                // For example, a ClientId of "dev-01" becomes ["dev-01"], and a missing ClientId
                // becomes [null].
                JArray argumentListJArray = JArray.FromObject(argumentsList);
                protocolJToken["ArgumentList"] = argumentListJArray;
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
