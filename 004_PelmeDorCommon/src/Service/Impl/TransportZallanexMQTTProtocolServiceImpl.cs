/*
 * Encrypts the Password of an edited protocol with the "ZallanexMQTT" key and sends the record to
 * the /MQTT/Zallanex/UpdateProtocol storage route. Failures are only logged.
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
    /// 传输施耐德MQTT协议服务.
    /// </summary>
    [AppService(Name = "TransportZallanexMQTTProtocolService", Type = typeof(ITransportZallanexMQTTProtocolService))]
    public class TransportZallanexMQTTProtocolServiceImpl : ITransportZallanexMQTTProtocolService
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

        public void UpdateProtocol(JToken param)
        {
            log.Debug("修改施耐德MQTT协议...");

            // The incoming password is plaintext, as edited in the UI.
            string password = param.Value<string>("Password");
            // A null password stays null. The mapper then writes it as '', and an empty password
            // is stored as ''.
            if (password != null && password.Length > 0)
            {
                password = Encryptor.Encrypt(password, "ZallanexMQTT");
            }

            log.Debug("调用数据库模块修改施耐德MQTT协议");
            // The copy keeps the caller's token holding plaintext, so only the outgoing copy
            // carries ciphertext.
            JToken updateProtocolJToken = param.DeepClone();
            // All other fields pass through unchanged, including Id, which the mapper uses to pick
            // the row.
            updateProtocolJToken["Password"] = password;
            ServerClient.CreateRequest("/MQTT/Zallanex/UpdateProtocol", updateProtocolJToken)
            .Success((_) =>
            {
                log.Debug("数据库模块成功修改施耐德MQTT协议");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功修改施耐德MQTT协议");
            })
            .Request();

            log.Debug("修改完成");
        }
    }
}
