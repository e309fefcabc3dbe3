using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus从站设备协议配置服务。
    /// </summary>
    public interface IModBusSlaveDeviceProtocolConfigService
    {
        /// <summary>
        /// 获取ModBus从站设备协议列表。
        /// </summary>
        /// <returns></returns>
        JArray GetProtocolList();

        /// <summary>
        /// 根据值获取ModBus从站设备协议。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetProtocolByValue(string param);
    }
}
