/*
 * Forwards an edited protocol view unchanged to the transport service, which encrypts DeviceSecret
 * and sends the update to the database module. This class adds no checks, and because the
 * transport service logs failures instead of throwing, the caller gets no signal that an update
 * failed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service.Impl;

namespace PelmeDor.Common.Service.Impl {

    /// <summary>
    /// 中国移动MQTT协议领域的传输层业务服务接口
    /// </summary>
    [AppService(Name = "TransportOneNetMQTTProtocolBusinessService", Type = typeof(ITransportOneNetMQTTProtocolBusinessService))]
    public class TransportOneNetMQTTProtocolBusinessServiceImpl : ITransportOneNetMQTTProtocolBusinessService {

        /// <summary>
        /// 中国移动MQTT协议领域的传输层服务组件
        /// </summary>
        [AppResource("TransportOneNetMQTTProtocolService")]
        public ITransportOneNetMQTTProtocolService ProtocolService;

        /// <summary>
        /// 修改中国移动MQTT协议
        /// </summary>
        /// <param name="param">协议视图</param>
        public void UpdateProtocol(JToken param) {
            ProtocolService.UpdateProtocol(param);
        }
    }
}
