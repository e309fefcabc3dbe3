using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CI710从站设备业务服务。
    /// </summary>
    public interface ICI710SlaveDeviceBusinessService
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
