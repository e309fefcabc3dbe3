/*
 * Forwards adds and deletes of Aliyun MQTT protocols to server endpoints through the event client.
 * AddProtocol takes ParentId from one token and the protocol fields from another, encrypts a
 * non-empty DeviceSecret with the injected encryptor under the name "AliyunMQTT", and sends a new
 * JObject to "/MQTT/Aliyun/AddProtocol". DeleteProtocolByParentId passes the parent id string to
 * the delete endpoint. In both methods a failed request is only logged, so the caller is not told
 * of it.
 */
namespace PelmeDor.Common.Service.Impl
{
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using NLog;
    using Mimevan.Tools.Encryption;
    using Mimevan.Tools.CSS.Local;

    /**
     * 用于数据层 - 阿里云MQTT协议服务实现。
     */ 
    [AppServiceAttribute(Name = "DataLinkAliyunMQTTProtocolService", Type = typeof(IDataLinkAliyunMQTTProtocolService))]
    public class DataLinkAliyunMQTTProtocolServiceImpl : IDataLinkAliyunMQTTProtocolService
    {
        //侦错器
        private static Logger log = LogManager.GetCurrentClassLogger();

        //服务端事件客户端
        [AppResourceAttribute]
        public IEventServerClient? ServerClient = null;

        //加密器
        [AppResourceAttribute("MQTT.Encryptor")]
        public IEncryptor? Encryptor = null;

        //添加阿里云MQTT协议
        public void AddProtocol(JToken addProtocolParam, JToken protocolJToken) 
        {
            //记录日志
            log.Debug("添加阿里云MQTT协议...");

            //获取阿里云MQTT协议参数
            string? parentId = addProtocolParam.Value<string>("ParentId");
            // Newtonsoft's Value<int> yields 0 for a missing key, so an absent KeepAlive is sent
            // as 0, not the DEFAULT 10 declared on the entity column; a missing Geolocation
            // becomes false the same way.
            int keepAlive = protocolJToken.Value<int>("KeepAlive");
            int saveDataMinTimeout = protocolJToken.Value<int>("SaveDataMinTimeout");
            int saveDataMaxTimeout = protocolJToken.Value<int>("SaveDataMaxTimeout");
            int upDataMinTimeout = protocolJToken.Value<int>("UpDataMinTimeout");
            int upDataMaxTimeout = protocolJToken.Value<int>("UpDataMaxTimeout");
            string? productKey = protocolJToken.Value<string>("ProductKey");
            string? deviceName = protocolJToken.Value<string>("DeviceName");
            string? deviceSecret = protocolJToken.Value<string>("DeviceSecret");
            // The secret read here is plain text and is replaced by its encrypted form before
            // anything is sent.
            bool geolocation = protocolJToken.Value<bool>("Geolocation");

            //验证数据
            if (string.IsNullOrEmpty(deviceSecret) == false)
            {
                //加密设备密钥
                deviceSecret = Encryptor!.Encrypt(deviceSecret, "AliyunMQTT");
            }

            //调用数据库模块
            log.Debug("调用数据库模块添加阿里云MQTT协议");
            // A fresh object carries only these ten keys, so any other properties on the two input
            // tokens are not forwarded.
            JToken parameter = new JObject();
            parameter["ParentId"] = parentId;
            parameter["KeepAlive"] = keepAlive;
            parameter["SaveDataMinTimeout"] = saveDataMinTimeout;
            parameter["SaveDataMaxTimeout"] = saveDataMaxTimeout;
            parameter["UpDataMinTimeout"] = upDataMinTimeout;
            parameter["UpDataMaxTimeout"] = upDataMaxTimeout;
            parameter["ProductKey"] = productKey;
            parameter["DeviceName"] = deviceName;
            parameter["DeviceSecret"] = deviceSecret;
            parameter["Geolocation"] = geolocation;
            ServerClient!.CreateRequest("/MQTT/Aliyun/AddProtocol", parameter)
                .Success((_) =>
                {
                    //记录日志
                    log.Debug("数据库模块成功添加阿里云MQTT协议");
                })
                .Error((ex) =>
                {
                    //记录日志
                    log.Error(ex, "数据库模块未能成功添加阿里云MQTT协议");
                })
                .Request();

            //记录日志
            log.Debug("添加完成");
        }

        //删除阿里云MQTT协议
        public void DeleteProtocolByParentId(string param)
        {
            //记录日志
            log.Debug("删除阿里云MQTT协议...");

            //调用数据库模块
            log.Debug("调用数据库模块删除阿里云MQTT协议");
            // The parent id goes out as a bare string rather than wrapped in a JSON object.
            ServerClient!.CreateRequest("/MQTT/Aliyun/DeleteProtocolByParentId", param)
                .Success((_) =>
                {
                    //记录日志
                    log.Debug("数据库模块成功删除阿里云MQTT协议");
                })
                .Error((ex) =>
                {
                    //记录日志
                    log.Error(ex, "数据库模块未能成功删除阿里云MQTT协议");
                })
                .Request();

            //记录日志
            log.Debug("删除完成");
        }
    }
}
