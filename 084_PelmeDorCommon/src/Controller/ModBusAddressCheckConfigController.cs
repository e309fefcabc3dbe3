/*
 * Routes address checks and range lookups to the same check service under one AppController path.
 * Both methods take a JToken and return the service's JToken without changes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBus/AddressCheck")]
    public class ModBusAddressCheckConfigController
    {
        [AppResource("ModBusAddressCheckConfigService")]
        public IModBusAddressCheckConfigService CheckService;

        [AppUri("Check")]
        public JToken Check([AppParameter]JToken param)
        {
            return CheckService.Check(param);
        }

        [AppUri("GetRange")]
        public JToken GetRange([AppParameter]JToken param)
        {
            return CheckService.GetRange(param);
        }
    }
}
