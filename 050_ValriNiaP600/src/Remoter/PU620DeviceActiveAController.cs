/*
 * Exposes GetStatus under "/Remoter/Device/Active/PU620" and forwards the JSON parameter unchanged
 * to the injected PU620DeviceActiveARemoter, returning whatever it answers.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Remoter
{
    /**
     * pu620设备有效性检测Remoter(用于检测当前设备与目标设备是否替换)
     */
    [AppController(Name = "/Remoter/Device/Active/PU620")]
    public class PU620DeviceActiveAController
    {
        /// <summary>
        /// Must be assigned before GetStatus runs, because GetStatus calls it directly.
        /// </summary>
        [AppResource("PU620DeviceActiveARemoter")]
        public IPU620DeviceActiveARemoter DeviceService;

        /**
         * 检测当前PU620是否与目标设备替换
         */
        [AppUri("GetStatus")]
        public JToken GetStatus([AppParameter] JToken param)
        {
            return this.DeviceService.GetStatus(param);
        }
    }
}
