/*
 * Forwards protocol creation and deletion to the database module over the event server client,
 * encrypting the device secret on the way. AddProtocol merges the parent Id from one token with
 * the protocol fields from another into a fresh object and posts it to /MQTT/OneNet/AddProtocol.
 * DeleteProtocolByParentId posts the raw parent Id. Failures in either request are logged in the
 * Error callback and not rethrown, so callers cannot tell from the return whether the database
 * change happened.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {

    /// <summary>
    /// 中国移动MQTT协议领域的数据链服务接口
    /// </summary>
    [AppService(Name = "DataLinkOneNetMQTTProtocolService", Type = typeof(IDataLinkOneNetMQTTProtocolService))]
    public class DataLinkOneNetMQTTProtocolServiceImpl : IDataLinkOneNetMQTTProtocolService {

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
        /// 添加中国移动MQTT协议
        /// </summary>
        /// <param name="addProtocolParam">添加协议的参数</param>
        /// <param name="protocolJToken">中国移动MQTT的协议视图</param>
        public void AddProtocol(JToken addProtocolParam, JToken protocolJToken) {
            log.Debug("添加中国移动MQTT协议...");
            // Only ParentId comes from addProtocolParam; every protocol field is read from
            // protocolJToken, which has the same keys the XML reader produces.
            string parentId = addProtocolParam.Value<string>("ParentId");
            int KeepAlive = protocolJToken.Value<int>("KeepAlive");
            int UpDataMinTimeout = protocolJToken.Value<int>("UpDataMinTimeout");
            int UpDataMaxTimeout = protocolJToken.Value<int>("UpDataMaxTimeout");
            string productKey = protocolJToken.Value<string>("ProductKey");
            string deviceName = protocolJToken.Value<string>("DeviceName");
            string deviceSecret = protocolJToken.Value<string>("DeviceSecret");
            string expireTime = protocolJToken.Value<string>("ExpireTime");
            // Empty or absent secrets are stored as they are; only non-empty ones go through
            // Encryptor with the "OneNetMQTT" argument, which the presentation service passes
            // again to decrypt.
            if(!string.IsNullOrEmpty(deviceSecret)) {
                deviceSecret = Encryptor.Encrypt(deviceSecret, "OneNetMQTT");
            }
            log.Debug("调用数据库模块添加中国移动MQTT协议");
            // A new object is built instead of sending protocolJToken, so no Id is sent and the
            // database side assigns a fresh Guid.
            JToken protocolJObject = new JObject();
            protocolJObject["ParentId"] = parentId;
            protocolJObject["KeepAlive"] = KeepAlive;
            protocolJObject["UpDataMinTimeout"] = UpDataMinTimeout;
            protocolJObject["UpDataMaxTimeout"] = UpDataMaxTimeout;
            protocolJObject["ProductKey"] = productKey;
            protocolJObject["DeviceName"] = deviceName;
            protocolJObject["DeviceSecret"] = deviceSecret;
            protocolJObject["ExpireTime"] = expireTime;
            ServerClient.CreateRequest("/MQTT/OneNet/AddProtocol", protocolJObject)
                .Success(delegate (object _) {
                    log.Debug("数据库模块成功添加中国移动MQTT协议");
                })
                .Error(delegate (System.Exception ex) {
                    log.Error(ex, "数据库模块未能成功添加中国移动MQTT协议");
                })
                .Request();
            log.Debug("添加完成");
        }

        /// <summary>
        /// 根据协议父Id删除协议信息
        /// </summary>
        /// <param name="param">协议的父Id</param>
        public void DeleteProtocolByParentId(string param) {
            log.Debug("删除中国移动MQTT协议...");
            log.Debug("调用数据库模块删除中国移动MQTT协议");
            ServerClient.CreateRequest("/MQTT/OneNet/DeleteProtocolByParentId", param)
                .Success(delegate (object _) {
                    log.Debug("数据库模块成功删除中国移动MQTT协议");
                })
                .Error(delegate (System.Exception ex) {
                    log.Error(ex, "数据库模块未能成功删除中国移动MQTT协议");
                })
                .Request();
            log.Debug("删除完成");
        }
    }
}
