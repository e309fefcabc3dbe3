/*
 * Exposes two routed controllers that forward calls to remoter services held in public fields: the
 * device-scan route starts and stops scanning, and the NTP route starts time sync. Neither
 * controller has logic of its own, so every URI depends on its remoter field being filled before
 * it is invoked.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.Protocol.TUDP2019.Remoter.Controller
{
    /// <summary>
    /// 设备发现（扫描）
    /// </summary>
    [AppController("/Remoter/DeviceScan")]
    public class ScanDeviceRemoteController
    {
        /// <summary>
        /// Nothing here assigns this field, so a null value makes both Scan and Shutdown throw
        /// NullReferenceException.
        /// </summary>
        [AppResource("ScanDeviceRemoter")]
        public IScanDeviceRemoter DeviceRemoter;


        [AppUri("Startup")]
        public void Scan([AppParameter] string param)
        {
            // The raw parameter string goes through unchanged; any parsing happens in the remoter.
            DeviceRemoter.Scan(param);
        }

        [AppUri("Shutdown")]
        public void Shutdown()
        {
            DeviceRemoter.Shutdown();
        }
    }


    /// <summary>
    /// 设备时间同步
    /// </summary>
    [AppController("/Remoter/NTP")]
    public class NTPRemoteController
    {
        [AppResource("NTPRemoter")]
        public INTPRemoter NPTService;


        [AppUri("Startup")]
        public void Startup([AppParameter] string param)
        {
            // As with scanning, the parameter is passed on as is.
            NPTService.Startup(param);
        }
    }
}
