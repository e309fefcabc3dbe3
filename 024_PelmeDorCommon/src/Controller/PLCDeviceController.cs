/*
 * Exposes PLC device operations under "/PLC". Each method passes its parameter to the injected
 * PLCDeviceService and returns that service's result unchanged. It shares the "/PLC" prefix with
 * the storage area and variable controllers, so their routes are told apart by the AppUri names
 * alone.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// PLC设备信息控制器
    /// </summary>
    [AppController("/PLC")]
    public class PLCDeviceController
    {
        /// <summary>
        /// PLC设备服务
        /// </summary>
        [AppResource("PLCDeviceService")]
        public IPLCDeviceService DeviceService;
        /// <summary>
        /// 添加PLC设备
        /// </summary>
        /// <param name="param">PLC设备</param>
        /// <returns>PLC设备Id</returns>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            // Returns the new device Id string as produced by the service.
            return DeviceService.AddDevice(param);
        }
        /// <summary>
        /// 更新PLC设备
        /// </summary>
        /// <param name="param">PLC设备</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            DeviceService.UpdateDevice(param);
        }
        /// <summary>
        /// 更新PLC设备类型
        /// </summary>
        /// <param name="param">PLC设备</param>
        [AppUri("UpdateDeviceType")]
        public void UpdateDeviceType([AppParameter]JToken param)
        {
            // This is a separate route from UpdateDevice, though both take the same device JSON;
            // which fields each one changes is decided by the service.
            DeviceService.UpdateDeviceType(param);
        }
        /// <summary>
        /// 删除PLC设备
        /// </summary>
        /// <param name="param">PLC设备Id</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            // This is not the "/Actuator/PLC/DeleteDevice" route, which uses the actuator resource
            // instead.
            DeviceService.DeleteDevice(param);
        }
        /// <summary>
        /// 获取PLC设备
        /// </summary>
        /// <param name="param">PLC设备Id</param>
        /// <returns>PLC设备</returns>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            return DeviceService.GetDevice(param);
        }
        /// <summary>
        /// 获取PLC设备列表
        /// </summary>
        /// <param name="param">Type类型</param>
        /// <returns>PLC设备列表</returns>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            // This route matches the "/PLC/GetDeviceList" path that PLCDeviceBuilderImpl requests
            // its raw device records from.
            return DeviceService.GetDeviceList(param);
        }
        /// <summary>
        /// 获取PLC设备数量
        /// </summary>
        /// <param name="param">Type类型</param>
        /// <returns>PLC设备列表数量</returns>
        [AppUri("GetDeviceCount")]
        public int GetDeviceCount([AppParameter]string param)
        {
            // Takes the same type string as GetDeviceList and returns the service's count
            // unchanged.
            return DeviceService.GetDeviceCount(param);
        }
    }
}
