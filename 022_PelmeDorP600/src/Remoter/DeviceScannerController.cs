/*
 * Exposes device scanning under the /Remoter route; each URI handler forwards straight to the
 * DeviceScanner field, passing the request parameter through for ScanDevice and returning the
 * scanner's JSON arrays unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Remoter
{
    [AppController("/Remoter")]
    public class DeviceScannerController
    {
        /// <summary>
        /// Filled through the AppResource attribute; every handler relies on it being set before a
        /// call.
        /// </summary>
        [AppResource("DeviceScanner")]
        public IDeviceScanner DeviceScanner;

        [AppUri("ScanDevice")]
        public void ScanDevice([AppParameter] JToken param)
        {
            DeviceScanner.ScanDevice(param);
        }

        [AppUri("DeviceScanner/GetCPUList")]
        public JArray GetCPUList()
        {
            return DeviceScanner.GetCPUList();
        }

        [AppUri("DeviceScanner/GetSlaveDeviceList")]
        public JArray GetSlaveDeviceList()
        {
            return DeviceScanner.GetSlaveDeviceList();
        }
    }
}
