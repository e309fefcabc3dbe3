/*
 * Returns the PLC device list for a string parameter by handing it to PLCDeviceViewService; the
 * JArray comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusPLCDeviceView")]
    public class ModBusPLCDeviceViewController
    {
        [AppResource("ModBusPLCDeviceViewService")]
        public IModBusPLCDeviceViewService PLCDeviceViewService;

        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            return PLCDeviceViewService.GetDeviceList(param);
        }
    }
}
