/*
 * Declares two operations that take JSON parameters and return nothing: UpgradeFirmware for one
 * device and BetchUpgradeFirmware for a batch.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IUpgradeFirmwareRemoter
    {
        /// <summary>
        /// 升级设备固件
        /// </summary>
        void UpgradeFirmware(JToken param);

        /// <summary>
        /// 批量升级设备固件
        /// </summary>
        void BetchUpgradeFirmware(JToken param);
    }
}
