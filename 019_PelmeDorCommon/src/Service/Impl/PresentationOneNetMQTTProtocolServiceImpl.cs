/*
 * Fetches a protocol by parent Id from the database module over the event server client and
 * returns it with DeviceSecret decrypted, reversing the encryption done by the data link and
 * transport services.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {

    /// <summary>
    /// 中国移动MQTT协议领域的展示层服务接口
    /// </summary>
    [AppService(Name = "PresentationOneNetMQTTProtocolService", Type = typeof(IPresentationOneNetMQTTProtocolService))]
    public class PresentationOneNetMQTTProtocolServiceImpl : IPresentationOneNetMQTTProtocolService {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据加解密组件
        /// </summary>
        [AppResource("MQTT.Encryptor")]
        public IEncryptor Encryptor;

        /// <summary>
        /// 根据协议父Id获取协议信息
        /// </summary>
        /// <param name="param">协议的父Id</param>
        public JToken GetProtocolByParentId(string param) {
            log.Debug("获取中国移动MQTT协议...");
            JToken protocolJToken = null;
            log.Debug("调用数据库模块获取中国移动MQTT协议");
            ServerClient.CreateRequest("/MQTT/OneNet/GetProtocolByParentId", param)
                .Success(delegate (object protocolObject) {
                    log.Debug("数据库模块成功获取中国移动MQTT协议");
                    protocolJToken = (protocolObject as JToken);
                })
                .Error(delegate (System.Exception ex) {
                    log.Error(ex, "数据库模块未能成功获取中国移动MQTT协议");
                })
                .Request();
            // In that case null is returned after logging, rather than an exception being thrown.
            if(protocolJToken == null) {
                log.Error("无法获取中国移动MQTT协议");
            } else {
                string deviceSecret = protocolJToken.Value<string>("DeviceSecret");
                // Only non-empty secrets are decrypted, with the same "OneNetMQTT" argument used
                // for Encrypt; the token is changed in place, so the caller sees plain text.
                if(!string.IsNullOrEmpty(deviceSecret)) {
                    deviceSecret = Encryptor.Decrypt(deviceSecret, "OneNetMQTT");
                    protocolJToken["DeviceSecret"] = deviceSecret;
                }
            }
            log.Debug("获取完成");
            return protocolJToken;
        }
    }
}
