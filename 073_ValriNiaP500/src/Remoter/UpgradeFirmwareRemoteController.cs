/*
 * Handles two requests under "/Remoter": "UpgradeFirmware" and "BetchUpgradeFirmware". Both pass
 * their JToken, unchanged, to the matching method of the single IUpgradeFirmwareRemoter in
 * DeviceRemoter, and neither returns anything.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.UI.Local;
using ValriNia.Common.TATK;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// 固件升级远程控制器
    /// </summary>
    [AppController("/Remoter")]
    public class UpgradeFirmwareRemoteController
    {
        /// <summary>
        /// 获取固件升级远程接口
        /// </summary>
        [AppResource("UpgradeFirmwareRemoter")]
        public IUpgradeFirmwareRemoter DeviceRemoter;

        /// <summary>
        /// 固件升级
        /// </summary>
        /// <param name="param">JToken参数，通过key获取相应值</param>
        [AppUri("UpgradeFirmware")]
        public void UpgradeFirmware([AppParameter]JToken param)
        {
            // DeviceRemoter is never assigned in this class, so both routes need it set from
            // outside before they run.
            DeviceRemoter.UpgradeFirmware(param);
        }

        /// <summary>
        /// 批量固件升级
        /// </summary>
        [AppUri("BetchUpgradeFirmware")]
        public void BetchUpgradeFirmware([AppParameter]JToken param)
        {
            // The route name and the service method share the "Betch" spelling, so a rename has to
            // change both together.
            DeviceRemoter.BetchUpgradeFirmware(param);
        }

    }
}
