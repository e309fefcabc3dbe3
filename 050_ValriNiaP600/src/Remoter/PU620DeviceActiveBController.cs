/*
 * Exposes Activate under "/Remoter/Device/PU620" and forwards the JSON parameter unchanged to the
 * injected PU620DeviceActiveBRemoter, returning its answer as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Remoter
{
    /**
     * pu620有效性检测B-Remoter(用于检测当前pu620设备与目标设备是否替换)
     */
    [AppController("/Remoter/Device/PU620")]
    public class PU620DeviceActiveBController
    {
        /// <summary>
        /// Must be assigned before Activate runs, because Activate calls it directly.
        /// </summary>
        [AppResource("PU620DeviceActiveBRemoter")]
        public IPU620DeviceActiveBRemoter DeviceService;

        /**
         * 激活
         */
        [AppUri("Activate")]
        public JToken Activate([AppParameter] JToken param)
        {
            return this.DeviceService.Activate(param);
        }

    }
}
