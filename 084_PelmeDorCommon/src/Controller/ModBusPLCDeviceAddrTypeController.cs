/*
 * Lists PLC device address types and finds one by a string value, both through AddrTypeService;
 * the list call takes no parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBus/AddrType")]
    public class ModBusPLCDeviceAddrTypeController
    {
        [AppResource("ModBusAddrTypeConfigService")]
        public IModBusAddrTypeConfigService AddrTypeService;

        [AppUri("GetAddrTypeList")]
        public JArray GetAddrTypeList()
        {
            return AddrTypeService.GetAddrTypeList();
        }

        /// <summary>
        /// The value arrives as a string and is passed on without parsing.
        /// </summary>
        [AppUri("GetAddrTypeByValue")]
        public JToken GetAddrTypeByValue([AppParameter]string param)
        {
            return AddrTypeService.GetAddrTypeByValue(param);
        }
    }
}
