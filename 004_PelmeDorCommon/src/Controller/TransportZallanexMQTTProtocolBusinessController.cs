/*
 * Exposes UpdateProtocol under /Business/MQTT/Zallanex, the same prefix as the presentation
 * controller but a different URI, and hands the JSON to the transport business service, which
 * leads to password encryption before storage.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 传输业务施耐德MQTT协议控制器.
    /// </summary>
    [AppController("/Business/MQTT/Zallanex")]
    public class TransportZallanexMQTTProtocolBusinessController
    {
        /// <summary>
        /// 施耐德MQTT协议业务模块.
        /// </summary>
        [AppResource("TransportZallanexMQTTProtocolBusinessService")]
        public ITransportZallanexMQTTProtocolBusinessService ProtocolService;

        /// <summary>
        /// 修改施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter] JToken param)
        {
            // The param token carries plaintext fields from the UI, including the Id of the row to
            // change.
            ProtocolService.UpdateProtocol(param);
        }
    }
}
