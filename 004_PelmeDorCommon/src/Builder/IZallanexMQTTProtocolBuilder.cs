using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// 施耐德MQTT协议创造器接口.
    /// </summary>
    public interface IZallanexMQTTProtocolBuilder
    {
        /// <summary>
        /// 通过父ID获取施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>施耐德MQTT协议.</returns>
        JToken GetProtocolByParentId(string param);
    }
}
