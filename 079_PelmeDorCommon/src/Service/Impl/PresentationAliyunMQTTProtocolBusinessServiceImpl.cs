/*
 * Business-layer entry for reading one Aliyun MQTT protocol by parent id; it passes the id to the
 * injected presentation service and returns its token, which may be null.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    /**
     * 用于表现层的阿里云MQTT协议业务服务实现。
     */
    [AppServiceAttribute(Name = "PresentationAliyunMQTTProtocolBusinessService", Type = typeof(IPresentationAliyunMQTTProtocolBusinessService))]
    public class PresentationAliyunMQTTProtocolBusinessServiceImpl : IPresentationAliyunMQTTProtocolBusinessService
    {
        //用于表现层的阿里云MQTT协议服务
        [AppResourceAttribute("PresentationAliyunMQTTProtocolService")]
        public IPresentationAliyunMQTTProtocolService? ProtocolService = null;

        //按父标识获取阿里云MQTT协议
        public JToken? GetProtocolByParentId(string param)
        {
            // Any decrypting of the device secret happens inside the delegated service, not here.
            return ProtocolService!.GetProtocolByParentId(param);
        }
    }
}
