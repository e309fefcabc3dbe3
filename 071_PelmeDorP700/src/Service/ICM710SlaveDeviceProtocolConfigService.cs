using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CM710从站设备协议配置服务。
    /// </summary>
    public interface ICM710SlaveDeviceProtocolConfigService
    {
        /// <summary>
        /// 获取协议列表。
        /// </summary>
        /// <returns></returns>
        JArray GetProtocolList();

        /// <summary>
        /// 根据值获取协议。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetProtocolByValue(string param);
    }
}
