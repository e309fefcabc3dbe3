using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 传输业务施耐德MQTT协议服务接口.
    /// </summary>
    public interface ITransportZallanexMQTTProtocolBusinessService
    {
        /// <summary>
        /// 修改施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        void UpdateProtocol(JToken param);
    }

    /// <summary>
    /// 传输施耐德MQTT协议服务接口.
    /// </summary>
    public interface ITransportZallanexMQTTProtocolService
    {
        /// <summary>
        /// 修改施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        void UpdateProtocol(JToken param);
    }
}
