/*
 * Adds and deletes protocol records on behalf of a parent record by calling the /MQTT/Zallanex
 * storage routes over ServerClient. AddProtocol takes the parent id from one token and the
 * protocol settings from another. It encrypts the password with the "ZallanexMQTT" key, the same
 * key the read side decrypts with, and posts a new JSON object. Neither method returns a result:
 * failures are only logged, so callers cannot tell whether a request succeeded.
 */
using System;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Encryption;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据链路施耐德MQTT协议服务.
    /// </summary>
    [AppService(Name = "DataLinkZallanexMQTTProtocolService", Type = typeof(IDataLinkZallanexMQTTProtocolService))]
    public class DataLinkZallanexMQTTProtocolServiceImpl : IDataLinkZallanexMQTTProtocolService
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

        public void AddProtocol(JToken addProtocolParam, JToken protocolJToken)
        {
            log.Debug("添加施耐德MQTT协议...");

            // ParentId comes only from addProtocolParam. Any ParentId in protocolJToken is not
            // used.
            string parentId = addProtocolParam.Value<string>("ParentId");
            // Value<int> yields 0 for a missing key, and that 0 is sent as is.
            int keepAlive = protocolJToken.Value<int>("KeepAlive");
            int upDataMinTimeout = protocolJToken.Value<int>("UpDataMinTimeout");
            int upDataMaxTimeout = protocolJToken.Value<int>("UpDataMaxTimeout");
            string clientId = protocolJToken.Value<string>("ClientId");
            string userName = protocolJToken.Value<string>("UserName");
            string password = protocolJToken.Value<string>("Password");
            // Null or empty passwords are sent unencrypted.
            if (!String.IsNullOrEmpty(password))
            {
                password = Encryptor.Encrypt(password, "ZallanexMQTT");
            }

            log.Debug("调用数据库模块添加施耐德MQTT协议");
            string protocolId = null;
            // A fresh object carries only these seven fields. Id is left out because the storage
            // side assigns a new GUID.
            JToken addProtocolJToken = new JObject();
            addProtocolJToken["ParentId"] = parentId;
            addProtocolJToken["KeepAlive"] = keepAlive;
            addProtocolJToken["UpDataMinTimeout"] = upDataMinTimeout;
            addProtocolJToken["UpDataMaxTimeout"] = upDataMaxTimeout;
            addProtocolJToken["ClientId"] = clientId;
            addProtocolJToken["UserName"] = userName;
            addProtocolJToken["Password"] = password;
            ServerClient.CreateRequest("/MQTT/Zallanex/AddProtocol", addProtocolJToken)
            .Success((protocolIdObject) =>
            {
                log.Debug("数据库模块成功添加施耐德MQTT协议");
                protocolId = protocolIdObject as string;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加施耐德MQTT协议");
            })
            .Request();

            // A null or empty id means the add failed. This is only logged.
            if (string.IsNullOrEmpty(protocolId))
            {
                log.Error("无法添加施耐德MQTT协议");
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// The storage side removes every protocol row with this parent id.
        /// </summary>
        public void DeleteProtocolByParentId(string param)
        {
            log.Debug("删除施耐德MQTT协议...");

            log.Debug("调用数据库模块删除施耐德MQTT协议");
            ServerClient.CreateRequest("/MQTT/Zallanex/DeleteProtocolByParentId", param)
            .Success((_) =>
            {
                log.Debug("数据库模块成功删除施耐德MQTT协议");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除施耐德MQTT协议");
            })
            .Request();
            
            log.Debug("删除完成");
        }
    }
}
