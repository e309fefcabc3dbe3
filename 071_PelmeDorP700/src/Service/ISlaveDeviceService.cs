using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 从站设备服务。
    /// </summary>
    public interface ISlaveDeviceService
    {
        /// <summary>
        /// 添加从站设备。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddDevice(JToken param);

        /// <summary>
        /// 更新从站设备。
        /// </summary>
        /// <param name="param"></param>
        void UpdateDevice(JToken param);

        /// <summary>
        /// 更新从站设备IP地址。
        /// </summary>
        /// <param name="param"></param>
        void UpdateIPAddress(JToken param);

        /// <summary>
        /// 删除从站设备。
        /// </summary>
        /// <param name="param"></param>
        void DeleteDevice(string param);

        /// <summary>
        /// Looks up a device by the string key used by DeleteDevice.
        /// </summary>
        JToken GetDevice(string param);

    }
}
