/*
 * Business endpoints that add, update and delete P500 PLC devices. Each forwards its parameter to
 * the P500 PLC business service, and adding also returns the id that service produces.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// P500PLC设备业务控制器
    /// </summary>
    [AppController("/Business/P500PLC")]
    public class P500PLCDeviceBusinessController
    {
        /// <summary>
        /// P500PLC设备业务服务
        /// </summary>
        [AppResource("P500PLCDeviceBusinessService")]
        public IP500PLCDeviceBusinessService DeviceService;

        /// <summary>
        /// 添加P500PLC设备
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>添加的P500 PLC设备的编号</returns>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            // The returned string is whatever id the service produces; this layer neither checks
            // nor changes it.
            return DeviceService.AddDevice(param);
        }

        /// <summary>
        /// 修改P500PLC设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            // Updates return nothing, so errors reach the caller only as exceptions.
            DeviceService.UpdateDevice(param);
        }

        /// <summary>
        /// 删除P500PLC设备
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            // Deletion is keyed by a plain string rather than a JSON object.
            DeviceService.DeleteDevice(param);
        }
    }
}
