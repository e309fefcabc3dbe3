using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 表现业务施耐德MQTT协议控制器.
    /// </summary>
    [AppController("/Business/MQTT/Zallanex")]
    public class PresentationZallanexMQTTProtocolBusinessController
    {
        /// <summary>
        /// 施耐德MQTT协议业务模块.
        /// </summary>
        [AppResource("PresentationZallanexMQTTProtocolBusinessService")]
        public IPresentationZallanexMQTTProtocolBusinessService ProtocolService;

        /// <summary>
        /// 通过父ID查询施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>施耐德MQTT协议.</returns>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter] string param)
        {
            // Forwards to the business service. That service's password decryption is what makes
            // this route differ from /MQTT/Zallanex.
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
