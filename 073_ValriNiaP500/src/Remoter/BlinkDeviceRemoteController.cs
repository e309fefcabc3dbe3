/*
 * Handles the "BlinkDevice" request under "/Remoter" by handing its JToken, unchanged, to the
 * IBlinkDeviceRemoter in DeviceRemoter; nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using ValriNia.Common.TATK;


namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 闪灯指示灯远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class BlinkDeviceRemoteController
    {
        /// <summary>
        /// 获取设备远程接口
        /// </summary>
        [AppResource("BlinkDeviceRemoter")]
        public IBlinkDeviceRemoter DeviceRemoter;

        /// <summary>
        /// 闪灯设备
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应值</param>
        [AppUri("BlinkDevice")]
        public void BlinkDevice([AppParameter]JToken param)
        {
            // DeviceRemoter is never assigned in this class, so it must be set from outside before
            // this method runs.
            DeviceRemoter.BlinkDevice(param);
        }

    }
}
