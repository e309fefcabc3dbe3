/*
 * Sends an edited protocol to the database module at /MQTT/OneNet/UpdateProtocol after encrypting
 * its device secret, logging rather than throwing if the request fails.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {

    /// <summary>
    /// 中国移动MQTT协议领域的传输层服务接口
    /// </summary>
    [AppService(Name = "TransportOneNetMQTTProtocolService", Type = typeof(ITransportOneNetMQTTProtocolService))]
    public class TransportOneNetMQTTProtocolServiceImpl : ITransportOneNetMQTTProtocolService {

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
        /// 修改中国移动MQTT协议
        /// </summary>
        /// <param name="param">协议视图</param>
        public void UpdateProtocol(JToken param) {
            log.Debug("修改中国移动MQTT协议...");
            string deviceSecret = param.Value<string>("DeviceSecret");
            // Empty or absent secrets are passed on as they are, and because the mapper writes
            // every column, the stored row then gets an empty secret.
            if(!string.IsNullOrEmpty(deviceSecret)) {
                deviceSecret = Encryptor.Encrypt(deviceSecret, "OneNetMQTT");
            }
            log.Debug("调用数据库模块修改中国移动MQTT协议");
            // Cloning leaves the caller's token holding the plain secret; only the copy carries
            // the encrypted one, and every other key, including Id, is sent as given.
            JToken protocolJObject = param.DeepClone();
            protocolJObject["DeviceSecret"] = deviceSecret;
            ServerClient.CreateRequest("/MQTT/OneNet/UpdateProtocol", protocolJObject)
                    .Success(delegate (object _) {
                        log.Debug("数据库模块成功修改中国移动MQTT协议");
                    })
                    .Error(delegate (System.Exception ex) {
                        log.Error(ex, "数据库模块未能成功修改中国移动MQTT协议");
                    })
                    .Request();
            log.Debug("修改完成");
        }

    }
}
