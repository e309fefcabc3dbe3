/*
 * Returns the JArray from the TransportGSDDeviceAccessPointItemCBusinessService resource under
 * /Business/GSD/GetDeviceList; unlike the GetDeviceList under /GSD, it takes no parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/Business/GSD")]
    public class TransportGSDDeviceAccessPointItemCBusinessController
    {
        [AppResource("TransportGSDDeviceAccessPointItemCBusinessService")]
        public Service.ITransportGSDDeviceAccessPointItemCBusinessService DeviceService;

        [AppUri("GetDeviceList")]
        public JArray GetDeviceList()
        {
            return DeviceService.GetDeviceList();
        }
    }
}
