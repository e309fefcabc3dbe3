/*
 * Exposes create, update, delete and lookup of OneNet MQTT protocol records under the /MQTT/OneNet
 * route, each method passing its JSON or id parameter straight to the injected
 * IOneNetMQTTProtocolService and returning its result unchanged. The data link, transport and
 * presentation services reach these methods through the event server client by path, for example
 * /MQTT/OneNet/AddProtocol. Renaming a route or URI therefore breaks those callers.
 */
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller {

    /// <summary>
    /// 中国移动MQTT协议的传输服务控制器
    /// </summary>
    [AppController("/MQTT/OneNet")]
    public class OneNetMQTTProtocolController {

        /// <summary>
        /// 中国移动MQTT协议的传输服务组件
        /// </summary>
        [AppResource("OneNetMQTTProtocolService")]
        public IOneNetMQTTProtocolService ProtocolService;

        /// <summary>
        /// 添加中国移动MQTT协议
        /// </summary>
        /// <param name="param">协议视图</param>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter] JToken param) {
            // Returns the newly generated protocol Id; any Id already in the incoming view is
            // replaced by the service.
            return ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// 修改中国移动MQTT协议
        /// </summary>
        /// <param name="param">协议视图</param>
        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter] JToken param) {
            ProtocolService.UpdateProtocol(param);
        }

        /// <summary>
        /// 根据协议Id删除协议信息
        /// </summary>
        /// <param name="param">协议Id</param>
        [AppUri("DeleteProtocol")]
        public void DeleteProtocol([AppParameter] string param) {
            ProtocolService.DeleteProtocol(param);
        }

        /// <summary>
        /// 根据协议父Id删除协议信息
        /// </summary>
        /// <param name="param">协议的父Id</param>
        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter] string param) {
            ProtocolService.DeleteProtocolByParentId(param);
        }

        /// <summary>
        /// 获取协议信息
        /// </summary>
        /// <param name="param">协议Id</param>
        [AppUri("GetProtocol")]
        public JToken GetProtocol([AppParameter] string param) {
            // Returns null when no record has the given Id, and the DeviceSecret in the result is
            // returned as stored, without decryption.
            return ProtocolService.GetProtocol(param);
        }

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
