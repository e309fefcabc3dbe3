/*
 * Handles the "ActiveVPN" request under "/Remoter" by passing its JToken, unchanged, to the
 * IVPNActivationRemoter in DeviceService; nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 激活VPN远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class VPNActivationRemoteController
    {
        /// <summary>
        /// VPN激活远程接口
        /// </summary>
        [AppResource("VPNActivationRemoter")]
        public IVPNActivationRemoter DeviceService;

        /// <summary>
        /// 激活VPN
        /// </summary>
        /// <param name="param"></param>
        [AppUri("ActiveVPN")]
        public void ActiveVPN([AppParameter]JToken param)
        {
            // DeviceService is never assigned in this class, so it must be set before this method
            // runs.
            DeviceService.ActiveVPN(param);
        }
    }
}
