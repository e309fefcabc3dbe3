using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus从站设备业务服务。
    /// </summary>
    public interface IModBusSlaveDeviceBusinessService
    {
        /// <summary>
        /// 更新从站设备。
        /// </summary>
        /// <param name="param"></param>
        void UpdateDevice(JToken param);

        /// <summary>
        /// 删除从站。
        /// </summary>
        /// <param name="param"></param>
        void DeleteDevice(string param);
    }
}
