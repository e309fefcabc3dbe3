/*
 * Maps the device-scan routes to the injected scan remoter: the Startup URI passes its one string
 * parameter to Scan, and the Shutdown URI calls Shutdown with no arguments.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.P600.Remoter.Controller
{
    [AppController("/Remoter/DeviceScan")]
    public class ScanDeviceRemoteController
    {
        [AppResource("ScanDeviceRemoter")]
        public IScanDeviceRemoter DeviceRemoter;

        [AppUri("Startup")]
        public void Scan([AppParameter] string param)
        {
            this.DeviceRemoter.Scan(param);
        }

        [AppUri("Shutdown")]
        public void Shutdown()
        {
            this.DeviceRemoter.Shutdown();
        }
    }
}
