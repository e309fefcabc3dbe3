/*
 * Routes a device-detail request for a PU730 device to the injected remoter.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/PU730")]
    public class PU730DeviceDetailARemoterController
    {
        [AppResource("PU730DeviceDetailARemoter")]
        public IPU730DeviceDetailARemoter DeviceService;

        /// <summary>
        /// Passes the string parameter on unchanged and returns the remoter's JSON as it is;
        /// DeviceService must be assigned, or the call throws NullReferenceException.
        /// </summary>
        [AppUri("GetDeviceDetail")]
        public JToken GetDeviceDetail([AppParameter]string param)
        {
            return DeviceService.GetDeviceDetail(param);
        }
    }
}
