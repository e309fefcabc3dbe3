/*
 * Passes a parent-Id lookup straight to the presentation service, which fetches the protocol over
 * the event server client and decrypts its DeviceSecret. The result, or null when nothing is found
 * or the request fails, goes back unchanged to the presentation business controller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service.Impl;

namespace PelmeDor.Common.Service.Impl {

    /// <summary>
    /// 中国移动MQTT协议领域的展示层业务服务接口
    /// </summary>
    [AppService(Name = "PresentationOneNetMQTTProtocolBusinessService", Type = typeof(IPresentationOneNetMQTTProtocolBusinessService))]
    public class PresentationOneNetMQTTProtocolBusinessServiceImpl : IPresentationOneNetMQTTProtocolBusinessService {

        /// <summary>
        /// 中国移动MQTT协议领域的展示层服务组件
        /// </summary>
        [AppResource("PresentationOneNetMQTTProtocolService")]
        public IPresentationOneNetMQTTProtocolService ProtocolService;

        /// <summary>
        /// 根据协议父Id获取协议信息
        /// </summary>
        /// <param name="param">协议的父Id</param>
        public JToken GetProtocolByParentId(string param) {
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
