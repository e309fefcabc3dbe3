/*
 * Handles the "GetDevice" request under "/Remoter" by passing its JToken to the IGetDeviceRemoter
 * in DeviceService and returning that service's JToken as it is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 获取设备信息远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class GetDeviceRemoteController
    {
        /// <summary>
        /// 获取设备远程接口
        /// </summary>
        [AppResource("GetDeviceRemoter")]
        public IGetDeviceRemoter DeviceService;

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应的值</param>
        /// <returns>JToken,通过通讯接口获得</returns>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]JToken param)
        {
            // DeviceService is never assigned here and must be set beforehand; whatever it
            // returns, null included, goes straight back to the caller.
            return DeviceService.GetDevice(param);
        }

    }
}
