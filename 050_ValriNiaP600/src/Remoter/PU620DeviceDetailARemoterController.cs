/*
 * Routes a device-detail request for a PU620 device to the injected remoter.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/PU620")]
    public class PU620DeviceDetailARemoterController
    {
        [AppResource("PU620DeviceDetailARemoter")]
        public IPU620DeviceDetailARemoter DeviceService;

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
