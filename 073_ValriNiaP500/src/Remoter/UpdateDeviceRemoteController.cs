/*
 * Handles the "UpdateDevice" request under "/Remoter" by passing its JToken, unchanged, to the
 * IUpdateDeviceRemoter in DeviceService; nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 远程更新设备控制器
    /// </summary>
    [AppController("/Remoter")]
    public class UpdateDeviceRemoteController
    {
        /// <summary>
        /// 设备信息远程接口
        /// </summary>
        [AppResource("UpdateDeviceRemoter")]
        public IUpdateDeviceRemoter DeviceService;

        /// <summary>
        /// 设置设备信息
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应的值</param>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            // DeviceService is never assigned in this class, so it must be set from outside first.
            DeviceService.UpdateDevice(param);
        }
    }
}
