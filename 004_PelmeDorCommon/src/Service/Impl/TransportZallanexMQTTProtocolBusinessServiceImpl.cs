/*
 * Passes the business update straight to TransportZallanexMQTTProtocolService, which encrypts the
 * password before sending the record to storage.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 传输业务施耐德MQTT协议服务实现类.
    /// </summary>
    [AppService(Name = "TransportZallanexMQTTProtocolBusinessService", Type = typeof(ITransportZallanexMQTTProtocolBusinessService))]
    public class TransportZallanexMQTTProtocolBusinessServiceImpl : ITransportZallanexMQTTProtocolBusinessService
    {
        /// <summary>
        /// 施耐德MQTT协议服务.
        /// </summary>
        [AppResource("TransportZallanexMQTTProtocolService")]
        public ITransportZallanexMQTTProtocolService ProtocolService;

        public void UpdateProtocol(JToken param)
        {
            ProtocolService.UpdateProtocol(param);
        }
    }
}
