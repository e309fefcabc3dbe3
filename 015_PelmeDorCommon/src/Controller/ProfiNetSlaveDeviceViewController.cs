/*
 * Read-only view of slave devices under "/View/ProfiNet/Slave". GetDeviceList returns a JArray and
 * GetDevice a JToken, both obtained by handing the string parameter unchanged to the injected view
 * service.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/View/ProfiNet/Slave")]
    public class ProfiNetSlaveDeviceViewController
    {
        [AppResource("ProfiNetSlaveDeviceViewService")]
        public IProfiNetSlaveDeviceViewService DeviceService;

        [AppUriAttribute("GetDeviceList")]
        public JArray GetDeviceList([AppParameterAttribute] string param)
        {
            return DeviceService.GetDeviceList(param);
        }

        [AppUriAttribute("GetDevice")]
        public JToken GetDevice([AppParameterAttribute] string param)
        {
            return DeviceService.GetDevice(param);
        }

    }
}
