/*
 * Maps three /Remote endpoints onto the injected DeviceScanner: ScanDevice forwards its JSON
 * parameter, and the two list endpoints return the scanner's controller and slave device arrays as
 * they come, with no state held here.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Remoter
{
    [AppController("/Remote")]
    public class DeviceScannerController
    {
        [AppResource("DeviceScanner")]
        public IDeviceScanner DeviceScanner = null;

        [AppUri("ScanDevice")]
        public void ScanDevice([AppParameter]JToken param)
        {
            this.DeviceScanner.ScanDevice(param);
        }


        /// <summary>
        /// The scanner's array is returned directly, so if the scanner returns null the caller
        /// receives null.
        /// </summary>
        [AppUri("DeviceScanner/GetControllerDeviceList")]
        public JArray GetControllerDeviceList()
        {
           return this.DeviceScanner.GetControllerDeviceList();
        }

        [AppUri("DeviceScanner/GetSlaveDeviceList")]
        public JArray GetSlaveDeviceList()
        {
            return this.DeviceScanner.GetSlaveDeviceList();
        }
    }
}
