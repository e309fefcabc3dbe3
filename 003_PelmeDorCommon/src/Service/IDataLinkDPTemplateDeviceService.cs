using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 数据链路 DP设备服务接口
    /// </summary>
    public interface IDataLinkDPTemplateDeviceService
    {
        /// <summary>
        /// 批量添加设备
        /// </summary>
        /// <param name="addDeviceListParam">批量添加设备参数</param>
        /// <param name="deviceJArray">待添加的设备集合</param>
        void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray);

        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="addDeviceParam">添加设备参数</param>
        /// <param name="deviceJToken">待添加的设备</param>
        /// <returns>设备标识</returns>
        string AddDevice(JToken addDeviceParam, JToken deviceJToken);

        /// <summary>
        /// 批量删除设备
        /// </summary>
        /// <param name="param">删除设备列表参数</param>
        void DeleteDeviceList(string param);

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">删除设备参数</param>
        void DeleteDevice(JToken param);
    }
}
