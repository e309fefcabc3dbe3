/*
 * Routes a device-detail request for a CI610 device to the injected remoter.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/CI610")]
    public class CI610DeviceDetailARemoterController
    {
        [AppResource("CI610DeviceDetailARemoter")]
        public ICI610DeviceDetailARemoter DeviceService;

        /// <summary>
        /// Passes the string parameter on unchanged and returns the remoter's JSON as it is;
        /// DeviceService must be set, or the call throws NullReferenceException.
        /// </summary>
        [AppUri("GetDeviceDetail")]
        public JToken GetDeviceDetail([AppParameter]string param)
        {
            return DeviceService.GetDeviceDetail(param);
        }
    }
}
