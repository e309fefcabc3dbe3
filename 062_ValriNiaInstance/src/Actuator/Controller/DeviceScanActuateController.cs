/*
 * Routes the ScanDevice URI of the /Actuator controller to the injected DeviceScanActuator
 * resource and passes the JSON parameter on unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;


namespace ValriNia.Instance.Actuator.Controller
{
    /// <summary>
    /// 设备扫描控制器
    /// </summary>
    [AppController("/Actuator")]
    public class DeviceScanActuateController
    {
        /// <summary>
        /// 设备扫描服务实例
        /// </summary>
        [AppResource("DeviceScanActuator")]
        public IDeviceScanActuator DeviceService;

        /// <summary>
        /// 扫描设备
        /// </summary>
        /// <param name="param"></param>
        [AppUri("ScanDevice")]
        public void Scan([AppParameter] JToken param)
        {
            // Relies on the framework having filled DeviceService. The JToken, including its
            // ShowUI flag, goes to Scan untouched.
            DeviceService.Scan(param);
        }
    }
}
