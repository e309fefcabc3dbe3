/*
 * Routes a device-log request for a PU730 device to the injected remoter.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/PU730")]
    public class PU730DeviceLogRemoterController
    {
        [AppResource("PU730DeviceLogRemoter")]
        public IPU730DeviceLogRemoter DeviceRemoter;

        /// <summary>
        /// Returns nothing, so no log data comes back through this method; DeviceRemoter must be
        /// set before the call.
        /// </summary>
        [AppUri("GetDeviceLog")]
        public void GetDeviceLog([AppParameter]JToken param)
        {
            DeviceRemoter.GetDeviceLog(param);
        }
    }
}
