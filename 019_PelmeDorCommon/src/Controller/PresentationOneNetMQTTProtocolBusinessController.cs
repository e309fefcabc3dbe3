/*
 * Serves lookup of a protocol by parent Id under /Business/MQTT/OneNet for the presentation side,
 * passing the id to the presentation business service, which asks the presentation service in
 * turn; the result comes back with DeviceSecret decrypted, or null when nothing is found.
 */
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller {

    /// <summary>
    /// 中国移动MQTT业务协议的展示层业务服务控制器
    /// </summary>
    [AppController("/Business/MQTT/OneNet")]
    public class PresentationOneNetMQTTProtocolBusinessController {

        /// <summary>
        /// 中国移动MQTT协议领域的展示层业务服务组件
        /// </summary>
        [AppResource("PresentationOneNetMQTTProtocolBusinessService")]
        public IPresentationOneNetMQTTProtocolBusinessService ProtocolService;

        /// <summary>
        /// 根据协议父Id获取协议信息
        /// </summary>
        /// <param name="param">协议的父Id</param>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter] string param) {
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
