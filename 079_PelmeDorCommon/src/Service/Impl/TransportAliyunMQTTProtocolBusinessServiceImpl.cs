/*
 * Business-layer entry for updating an Aliyun MQTT protocol; it hands the token to the injected
 * transport service, so that service's exceptions reach the caller of this method.
 */
namespace PelmeDor.Common.Service.Impl
{
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;

    /**
     * 用于传输层的阿里云MQTT协议业务服务实现。
     */ 
    [AppServiceAttribute(Name = "TransportAliyunMQTTProtocolBusinessService", Type = typeof(ITransportAliyunMQTTProtocolBusinessService))]
    public class TransportAliyunMQTTProtocolBusinessServiceImpl : ITransportAliyunMQTTProtocolBusinessService
    {
        //用于传输层的阿里云MQTT协议服务
        [AppResourceAttribute("TransportAliyunMQTTProtocolService")]
        public ITransportAliyunMQTTProtocolService? ProtocolService = null;

         //修改阿里云MQTT协议
        public void UpdateProtocol(JToken param)
        {
            // The token is forwarded unchanged; encryption of the secret happens in the delegated
            // service.
            ProtocolService!.UpdateProtocol(param);
        }
    }
}
