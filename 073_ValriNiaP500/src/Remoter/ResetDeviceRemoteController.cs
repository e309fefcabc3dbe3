/*
 * Handles the "ResetDevice" request under "/Remoter" by handing its JToken to the
 * IResetDeviceRemoter in DeviceRemoter; it returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 恢复出厂设置远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class ResetDeviceRemoteController
    {
        /// <summary>
        /// 获取恢复出厂设置远程接口
        /// </summary>
        [AppResource("ResetDeviceRemoter")]
        public IResetDeviceRemoter DeviceRemoter;

        /// <summary>
        /// 恢复出厂设置
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应值</param>
        [AppUri("ResetDevice")]
        public void ResetDevice([AppParameter]JToken param)
        {
            // DeviceRemoter is never set in this class, so it must be assigned before this call.
            DeviceRemoter.ResetDevice(param);
        }
    }
}
