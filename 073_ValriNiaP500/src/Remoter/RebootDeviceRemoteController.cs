/*
 * Handles the "RestartDevice" request under "/Remoter" by passing its JToken, unchanged, to the
 * IRebootDeviceRemoter in DeviceRemoter; nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using ValriNia.Common.TATK;


namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 重启设备远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class RebootDeviceRemoteController
    {
        /// <summary>
        /// 获取设备远程接口
        /// </summary>
        [AppResource("RebootDeviceRemoter")]
        public IRebootDeviceRemoter DeviceRemoter;

        /// <summary>
        /// 重启设备
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应值</param>
        [AppUri("RestartDevice")]
        public void RestartDevice([AppParameter]JToken param)
        {
            // DeviceRemoter is never assigned in this class, so it must be set from outside before
            // this method is called.
            DeviceRemoter.RestartDevice(param);
        }
        
    }
}
