/*
 * Business-side entry points for changing and removing a ModbusRTU device, each forwarding its
 * parameter unchanged to the business service field. The controller path is the same one the
 * variable-list business controller uses, told apart by a different URI.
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
    /// ModbusRTU设备业务控制器
    /// </summary>
    [AppController("/Business/P500PLC/ModbusRTU")]
    public class ModbusRTUDeviceBusinessController
    {
        /// <summary>
        /// ModbusRTU设备业务服务
        /// </summary>
        [AppResource("ModbusRTUDeviceBusinessService")]
        public IModbusRTUDeviceBusinessService DeviceService;

        /// <summary>
        /// 修改ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            // The JSON payload is passed through as is; which fields it needs is decided by the
            // service, not here.
            DeviceService.UpdateDevice(param);
        }

         /// <summary>
        /// 删除ModbusRTU设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            // Here the parameter is a plain string, not JSON, and is handed on untouched.
            DeviceService.DeleteDevice(param);
        }
    }
}
