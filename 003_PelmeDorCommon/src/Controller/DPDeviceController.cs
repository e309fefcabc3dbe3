/*
 * Exposes the DP device service under the /DP prefix with add, delete, fetch and list actions.
 * Each action passes its parameter to the injected IDPDeviceService and returns the result
 * unchanged. This controller offers no update action.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
	/// <summary>
	/// CFM管理器DP设备数据控制器
	/// </summary>
	[AppController("/DP")]
    public class DPDeviceController
    {
        #region 系统资源

        /// <summary>
        /// 绑定DP设备数据服务
        /// </summary>
        [AppResource("DPDeviceService")]
        public IDPDeviceService DeviceService;

        #endregion

        #region Web服务

        #region IDPDeviceService

        /// <summary>
        /// 增加设备
        /// </summary>
        /// <param name="param">设备json对象</param>
        /// <returns>设备ID</returns>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            // The ID of the new device is produced by the service.
            return this.DeviceService.AddDevice(param);
        }

        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">设备ID</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            this.DeviceService.DeleteDevice(param);
        }

        /// <summary>
        /// 获取设备
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>设备JSON对象</returns>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            return this.DeviceService.GetDevice(param);
        }

        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>设备JSON列表</returns>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            // GetDevice and GetDeviceList both take a device ID; for the list, it is the ID the
            // service filters on.
            return this.DeviceService.GetDeviceList(param);
        }

        #endregion

        #endregion
    }
}
