/*
 * Handles the "ActiveDevice" request under "/Remoter" by passing its JToken, unchanged, to the
 * IDeviceActivationRemoter in DeviceRemote; it returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 设备激活远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class DeviceActivationRemoteController
    {
        /// <summary>
        /// 注入设备激活远程功能
        /// </summary>
        [AppResource("DeviceActivationRemoter")]
        public IDeviceActivationRemoter DeviceRemote;

        /// <summary>
        /// 激活设备
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应值</param>
        [AppUri("ActiveDevice")]
        public void ActiveDevice([AppParameter]JToken param)
        {
            // DeviceRemote is never assigned in this class, so it has to be set from outside
            // before this call.
            DeviceRemote.ActiveDevice(param);
        }

    }
}
