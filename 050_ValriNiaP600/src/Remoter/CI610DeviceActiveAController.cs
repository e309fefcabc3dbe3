/*
 * Exposes GetStatus under the controller path "/Remoter/Device/Active/CI610" and passes the JSON
 * parameter unchanged to the injected CI610DeviceActiveARemoter, returning its result as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Remoter
{
    /**
     * ci610设备有效性检测Remoter(用于检测当前设备与目标设备是否替换)
     */
    [AppController(Name = "/Remoter/Device/Active/CI610")]
    public class CI610DeviceActiveAController
    {
        /// <summary>
        /// Must be assigned before GetStatus runs, because GetStatus calls it directly.
        /// </summary>
        [AppResource("CI610DeviceActiveARemoter")]
        public ICI610DeviceActiveARemoter DeviceService;

        /**
         * 检测当前CI610是否与目标设备替换
         */
        [AppUri("GetStatus")]
        public JToken GetStatus([AppParameter] JToken param)
        {
            return this.DeviceService.GetStatus(param);
        }
    }
}
