/*
 * Updates an Aliyun MQTT protocol through "/MQTT/Aliyun/UpdateProtocol". A non-empty DeviceSecret
 * is encrypted with the injected encryptor under "AliyunMQTT" and written into a deep copy of the
 * input, which is then sent. Unlike the add and delete paths, a failed request is rethrown.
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
     * 用于传输层 - 阿里云MQTT协议服务实现。
     */ 
    [AppServiceAttribute(Name = "TransportAliyunMQTTProtocolService", Type = typeof(ITransportAliyunMQTTProtocolService))]
    public class TransportAliyunMQTTProtocolServiceImpl : ITransportAliyunMQTTProtocolService
    {
        //侦错器
        private static Logger log = LogManager.GetCurrentClassLogger();

        //服务端事件客户端
        [AppResourceAttribute]
        public IEventServerClient? ServerClient = null;

        //加密器
        [AppResourceAttribute("MQTT.Encryptor")]
        public IEncryptor? Encryptor = null;

        //修改阿里云MQTT协议
        public void UpdateProtocol(JToken param)
        {
            //记录日志
            log.Debug("修改阿里云MQTT协议...");

            //加密设备密钥
            string? deviceSecret = param.Value<string>("DeviceSecret");
            // An empty or missing secret is not encrypted and is sent as it came in.
            if (string.IsNullOrEmpty(deviceSecret) == false)
            {
                //加密设备密钥
                deviceSecret = Encryptor!.Encrypt(deviceSecret, "AliyunMQTT");
            }

            //调用数据库模块
            log.Debug("调用数据库模块修改阿里云MQTT协议");
            // The copy keeps the caller's token holding the plain-text secret, while only the copy
            // carries the encrypted one.
            JToken parameter = param.DeepClone();
            // The key is always written, so a missing DeviceSecret becomes an explicit null
            // property in the request.
            parameter["DeviceSecret"] = deviceSecret;
            // A failed update is logged and thrown, so the caller's request fails too.
            ServerClient!.CreateRequest("/MQTT/Aliyun/UpdateProtocol", parameter)
                .Success((_) =>
                {
                    //记录日志
                    log.Debug("数据库模块成功修改阿里云MQTT协议");
                })
                .Error((ex) =>
                {
                    //记录日志
                    log.Error(ex, "数据库模块未能成功修改阿里云MQTT协议");
                    // The original error is kept as the inner exception of the thrown one.
                    throw new System.Exception("数据库模块未能成功修改阿里云MQTT协议", ex);
                })
                .Request();

            //记录日志
            log.Debug("修改完成");
        }
    }
}
