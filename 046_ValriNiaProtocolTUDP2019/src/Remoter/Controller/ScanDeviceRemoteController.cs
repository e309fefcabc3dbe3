/*
 * Maps the "Startup" URI of the "/Remote/DeviceScan" route to Scan and its "Shutdown" URI to
 * Shutdown. Both pass the call on, unchanged, to the IScanDeviceRemoter resource injected as
 * "ScanDeviceRemoter".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.Protocol.TUDP2019.Remoter;

namespace ValriNia.Protocol.TUDP2019.Remoter.Controller
{
    [AppController("/Remote/DeviceScan")]
    public class ScanDeviceRemoteController
    {
        [AppResource("ScanDeviceRemoter")]
        public IScanDeviceRemoter DeviceRemoter;

        [AppUri("Startup")]
        public void Scan([AppParameter]JToken param)
		{
            DeviceRemoter.Scan(param);
		}

        [AppUri("Shutdown")]
        public void Shutdown()
		{
            DeviceRemoter.Shutdown();
		}
    }
}
