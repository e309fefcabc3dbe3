/*
 * Exposes the DP template device service under /DP/Template and forwards each parameter to the
 * injected IDPTemplateDeviceService. With DPTemplateDeviceServiceImpl, the implementation
 * registered under that name, AddDevice returns a fresh GUID, GetDevice returns null for an
 * unknown ID, and GetDeviceList returns null when there are no devices.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
	/// <summary>
	/// CFM管理器DP模板设备数据控制器
	/// </summary>
	[AppController("/DP/Template")]
    public class DPTemplateDeviceController
    {
        #region 系统资源

        /// <summary>
        /// 绑定DP模板设备数据服务
        /// </summary>
        [AppResource("DPTemplateDeviceService")]
        public IDPTemplateDeviceService DeviceService;

        #endregion

        #region Web服务

        #region IDPTemplateDeviceService

        /// <summary>
        /// 增加模板设备
        /// </summary>
        /// <param name="param">设备json对象</param>
        /// <returns>设备ID</returns>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            return this.DeviceService.AddDevice(param);
        }

        /// <summary>
        /// 删除模板设备
        /// </summary>
        /// <param name="param">设备ID</param>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            this.DeviceService.DeleteDevice(param);
        }

        /// <summary>
        /// 获取模板设备
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>设备JSON对象</returns>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            return this.DeviceService.GetDevice(param);
        }

        /// <summary>
        /// 获取模板设备列表
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>设备JSON列表</returns>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            // The service uses this ID as the parent ID and sorts the list by position.
            return this.DeviceService.GetDeviceList(param);
        }

        #endregion
        #endregion
    }
}
