using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 从站设备视图服务。
    /// </summary>
    public interface ISlaveDeviceViewService
    {
        /// <summary>
        /// 获取从站设备列表。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JArray GetDeviceList(string param);

        /// <summary>
        /// 获取从站设备。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetDevice(string param);

    }
}
