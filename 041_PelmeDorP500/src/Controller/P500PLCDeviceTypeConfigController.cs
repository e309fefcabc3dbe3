/*
 * Configuration endpoints for P500 PLC device types: listing the types of a brand and finding one
 * type by name, both forwarded to the type configuration service.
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
    /// P500PLC设备类型配置控制器
    /// </summary>
    [AppController("/Config/P500PLC")]
    public class P500PLCDeviceTypeConfigController
    {
        /// <summary>
        /// P500PLC设备类型配置服务
        /// </summary>
        [AppResource("P500PLCDeviceTypeConfigService")]
        public IP500PLCDeviceTypeConfigService DeviceTypeService;

        /// <summary>
        /// 获取设备类型列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>设备类型列表</returns>
        [AppUri("GetDeviceTypeList")]
        public JArray GetDeviceTypeList([AppParameter]string param)
        {
            // The string is a brand value; in the implementation shown, Siemens, Mitsubishi and
            // Modbus each give a list and anything else gives null.
            return DeviceTypeService.GetDeviceTypeList(param);
        }

        /// <summary>
        /// 根据设备类型的名称获取设备类型
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>设备类型</returns>
        [AppUri("GetDeviceTypeByName")]
        public JToken GetDeviceTypeByName([AppParameter]JToken param)
        {
            // Takes a JSON object rather than a string because the lookup needs both Brand and
            // Name.
            return DeviceTypeService.GetDeviceTypeByName(param);
        }
    }
}
