/*
 * Fetches the Aliyun MQTT protocol for a parent id from "/MQTT/Aliyun/GetProtocolByParentId", then
 * decrypts its DeviceSecret for display. The Success callback stores the reply in a local, and
 * after Request returns that local decides the result. A failed request or a reply that is not a
 * JToken leaves it null, which is logged and returned as null.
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
     * 用于表现层 - 阿里云MQTT协议服务。
     */ 
    [AppServiceAttribute(Name = "PresentationAliyunMQTTProtocolService", Type = typeof(IPresentationAliyunMQTTProtocolService))]
    public class PresentationAliyunMQTTProtocolServiceImpl : IPresentationAliyunMQTTProtocolService
    {
        //侦错器
        private static Logger log = LogManager.GetCurrentClassLogger();

        //服务端事件客户端
        [AppResourceAttribute]
        public IEventServerClient? ServerClient = null;

        //加密器
        [AppResourceAttribute("MQTT.Encryptor")]
        public IEncryptor? Encryptor = null;

        //按父标识获取阿里云MQTT协议
        public JToken? GetProtocolByParentId(string param)
        {
            //记录日志
            log.Debug("获取阿里云MQTT协议...");

            //初始化变量
            JToken? protocolJToken = null;

            //调用数据库模块
            log.Debug("调用数据库模块获取阿里云MQTT协议");
            // The check below reads protocolJToken as soon as Request returns, so it sees only
            // what the Success callback had stored by then.
            ServerClient!.CreateRequest("/MQTT/Aliyun/GetProtocolByParentId", param)
                .Success((protocolObject) =>
                {
                    //记录日志
                    log.Debug("数据库模块成功获取阿里云MQTT协议");

                    //获取协议转换类型对象
                    protocolJToken = protocolObject as JToken;
                })
                .Error((ex) =>
                {
                    //记录日志
                    log.Error(ex, "数据库模块未能成功获取阿里云MQTT协议");
                })
                .Request();
            
            //验证数据
            if (protocolJToken == null)
            {
                //打印错误
                log.Error("无法获取阿里云MQTT协议");
            }
            else
            {
                //解密设备密钥属性
                string? deviceSecret = protocolJToken.Value<string>("DeviceSecret");
                // An empty or missing secret is left as it is, since there is nothing to decrypt.
                if (string.IsNullOrEmpty(deviceSecret) == false)
                {
                    //解密设备密钥属性
                    deviceSecret = Encryptor!.Decrypt(deviceSecret, "AliyunMQTT");

                    //修改解密后参数
                    protocolJToken["DeviceSecret"] = deviceSecret;
                }
            }

            //记录日志
            log.Debug("获取完成");

            //返回阿里云MQTT协议
            return protocolJToken;
        }
    }
}
