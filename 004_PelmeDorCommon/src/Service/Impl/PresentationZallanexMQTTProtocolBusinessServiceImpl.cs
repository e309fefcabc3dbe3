/*
 * Passes the presentation business lookup straight to PresentationZallanexMQTTProtocolService,
 * which does the fetch and the password decryption.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 表现业务施耐德MQTT协议服务实现类.
    /// </summary>
    [AppService(Name = "PresentationZallanexMQTTProtocolBusinessService", Type = typeof(IPresentationZallanexMQTTProtocolBusinessService))]
    public class PresentationZallanexMQTTProtocolBusinessServiceImpl : IPresentationZallanexMQTTProtocolBusinessService
    {
        /// <summary>
        /// 施耐德MQTT协议服务.
        /// </summary>
        [AppResource("PresentationZallanexMQTTProtocolService")]
        public IPresentationZallanexMQTTProtocolService ProtocolService;

        public JToken GetProtocolByParentId(string param)
        {
            // Returns whatever the service returns, including null when nothing was found.
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
