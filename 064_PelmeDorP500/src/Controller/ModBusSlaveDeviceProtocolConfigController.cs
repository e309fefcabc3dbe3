/*
 * Serves ModBus slave device protocol data under "/Slave/ModBus/Protocol". It lists the available
 * device types and looks up the settings for one type, both by passing through to the service
 * bound to ProtocolService and returning its JSON unchanged.
 */
namespace PelmeDor.P500.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.P500.Service;

    /// <summary>
    /// ModBus类型的从站设备-通讯协议
    /// </summary>
    [AppController("/Slave/ModBus/Protocol")]
    public class ModBusSlaveDeviceProtocolConfigController
    {
        /// <summary>
        /// ModBus类型的从站设备的通讯协议的服务
        /// </summary>
        [AppResource("ModBusSlaveDeviceProtocolConfigService")]
        public IModBusSlaveDeviceProtocolConfigService ProtocolService;

        /// <summary>
        /// 获取从站设备类型清单
        /// </summary>
        /// <returns>响应内容[{}]</returns>
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList()
        {
            // The device type list comes directly from the service.
            return this.ProtocolService.GetProtocolList();
        }

        /// <summary>
        /// 查询ModBus类型的从站设备的某个从站设备类型对应的配置信息
        /// </summary>
        /// <param name="param">请求参数：从站设备类型</param>
        /// <returns>响应内容{}</returns>
        [AppUri("GetProtocolByValue")]
        public JToken GetProtocolByValue([AppParameter] String param)
        {
            // The device type string is forwarded with no null or empty check; the service decides
            // what an unknown type returns.
            return this.ProtocolService.GetProtocolByValue(param);
        }
    }
}
