/*
 * Read-only view endpoints for ModbusRTU devices: fetching one device and listing devices under a
 * parent. Both pass their string parameter to the view service and return its JSON result
 * unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Entity;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// ModbusRTU设备视图控制器
    /// </summary>
    [AppController("/View/ModbusRTU")]
    public class ModbusRTUDeviceViewController
    {
        /// <summary>
        /// ModbusRTU设备视图服务
        /// </summary>
        [AppResource("ModbusRTUDeviceViewService")]
        public IModbusRTUDeviceViewService ModbusRTUDeviceService;

        /// <summary>
        /// 获取ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备</returns>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            // Whatever the service returns, including null, goes back to the caller as the
            // response.
            return ModbusRTUDeviceService.GetDevice(param);
        }

        /// <summary>
        /// 根据父项的编号获取ModbusRTU设备列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>ModbusRTU设备列表</returns>
        [AppUri("GetDeviceListByParentId")]
        public JToken GetDeviceListByParentId([AppParameter]string param)
        {
            // The string goes to the service as is; this method neither validates it nor turns an
            // empty result into an error.
            return ModbusRTUDeviceService.GetDeviceListByParentId(param);
        }
    }
}
