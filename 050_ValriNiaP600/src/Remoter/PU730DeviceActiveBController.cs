/*
 * Routes an activate request for a PU730 device to the injected remoter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/Device/PU730")]
    public class PU730DeviceActiveBController
    {
        [AppResource("PU730DeviceActiveBRemoter")]
        public IPU730DeviceActiveBRemoter DeviceService;

        /// <summary>
        /// Passes the JSON parameter on unchanged and returns the remoter's result as it is;
        /// DeviceService must be set first, or the call throws NullReferenceException.
        /// </summary>
        [AppUri("Activate")]
        public JToken Activate([AppParameter]JToken param)
        {
            return DeviceService.Activate(param);
        }
    }
}
