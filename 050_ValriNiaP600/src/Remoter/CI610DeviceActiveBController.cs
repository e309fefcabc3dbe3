/*
 * Routes an activate request for a CI610 device to the injected remoter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/Device/CI610")]
    public class CI610DeviceActiveBController
    {
        [AppResource("CI610DeviceActiveBRemoter")]
        public ICI610DeviceActiveBRemoter DeviceService;

        /// <summary>
        /// Passes the JSON parameter on unchanged and returns the remoter's result as it is;
        /// DeviceService must be assigned first, or the call throws NullReferenceException.
        /// </summary>
        [AppUri("Activate")]
        public JToken Activate([AppParameter]JToken param)
        {
            return DeviceService.Activate(param);
        }
    }
}
