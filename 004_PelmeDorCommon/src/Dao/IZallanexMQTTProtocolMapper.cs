using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// 施耐德MQTT协议映射器接口.
    /// </summary>
    public interface IZallanexMQTTProtocolMapper
    {
        /// <summary>
        /// 修改施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>修改个数.</returns>
        int UpdateProtocol(ZallanexMQTTProtocolEntity param);
    }
}
