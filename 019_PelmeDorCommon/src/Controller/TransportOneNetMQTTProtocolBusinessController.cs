/*
 * Accepts protocol updates under /Business/MQTT/OneNet/UpdateProtocol and forwards the JSON view
 * through the transport business service to the transport service, which encrypts DeviceSecret
 * before sending it to /MQTT/OneNet/UpdateProtocol. It shares its route prefix with the
 * presentation business controller, so URI names must stay distinct.
 */
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller {

    /// <summary>
    /// 中国移动MQTT业务协议的传输层业务服务控制器
    /// </summary>
    [AppController("/Business/MQTT/OneNet")]
    public class TransportOneNetMQTTProtocolBusinessController {

        /// <summary>
        /// 中国移动MQTT协议领域的传输层业务服务组件
        /// </summary>
        [AppResource("TransportOneNetMQTTProtocolBusinessService")]
        public ITransportOneNetMQTTProtocolBusinessService ProtocolService;

        /// <summary>
        /// 修改中国移动MQTT协议
        /// </summary>
        /// <param name="param">协议视图</param>
        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter] JToken param) {
            ProtocolService.UpdateProtocol(param);
        }
    }
}
