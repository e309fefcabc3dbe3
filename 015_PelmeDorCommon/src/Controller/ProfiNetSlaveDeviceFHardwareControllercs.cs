/*
 * Exposes GetDeviceByGSDId under "/Hardware/Project/GSD". It forwards a JToken parameter, not a
 * string, to the injected hardware service and returns that service's JToken without change.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/Project/GSD")]
    public class ProfiNetSlaveDeviceFHardwareControllercs
    {
        [AppResource("ProfiNetSlaveDeviceFHardwareService")]
        public IProfiNetSlaveDeviceFHardwareService DeviceService;

        [AppUriAttribute("GetDeviceByGSDId")]
        public JToken GetDeviceByGSDId([AppParameterAttribute] JToken param)
        {
            return DeviceService.GetDeviceByGSDId(param);
        }

    }
}
