using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 数据链路施耐德MQTT协议服务接口.
    /// </summary>
    public interface IDataLinkZallanexMQTTProtocolService
    {
        /// <summary>
        /// 添加施耐德MQTT协议.
        /// </summary>
        /// <param name="addProtocolParam">添加施耐德MQTT协议参数.</param>
        /// <param name="protocolJToken">施耐德MQTT协议.</param>
        void AddProtocol(JToken addProtocolParam, JToken protocolJToken);

        /// <summary>
        /// 通过父ID删除施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        void DeleteProtocolByParentId(string param);
    }

    /// <summary>
    /// 表现业务施耐德MQTT协议服务接口.
    /// </summary>
    public interface IPresentationZallanexMQTTProtocolBusinessService
    {
        /// <summary>
        /// 通过父ID查询施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>施耐德MQTT协议.</returns>
        JToken GetProtocolByParentId(string param);
    }

    /// <summary>
    /// 表现施耐德MQTT协议服务接口.
    /// </summary>
    public interface IPresentationZallanexMQTTProtocolService
    {
        /// <summary>
        /// 通过父ID查询施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>施耐德MQTT协议.</returns>
        JToken GetProtocolByParentId(string param);
    }
}
