using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 从站设备业务服务。
    /// </summary>
    public interface ISlaveDeviceBusinessService
    {
        /// <summary>
        /// 添加从站设备。
        /// </summary>
        /// <param name="param">设备名称。</param>
        /// <returns></returns>
        string AddDeviceByName(JToken param);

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
        /// 删除从站。
        /// </summary>
        /// <param name="param"></param>
        void DeleteDevice(string param);

        /// <summary>
        /// Looks up a device by the string key used by DeleteDevice.
        /// </summary>
        JToken GetDevice(string param);

    }
}
