using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus从站设备服务。
    /// </summary>
    public interface IModBusSlaveDeviceService
    {
        /// <summary>
        /// 添加从站设备。
        /// </summary>
        /// <param name="param"></param>
        /// <param name="slaveJToken"></param>
        /// <returns></returns>
        string AddDevice(JToken param, JToken slaveJToken);

        /// <summary>
        /// 更新从站设备。
        /// </summary>
        /// <param name="param"></param>
        void UpdateDevice(JToken param);

        /// <summary>
        /// 删除从站设备。
        /// </summary>
        /// <param name="param"></param>
        void DeleteDevice(JToken param);
    }
}
