/*
 * Serves the ModBus COM port baud rate list and a single baud rate looked up by name. Each request
 * goes to the injected service, and its JSON result comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/ModBus/COM/BaudRate")]
    public class ModBusCOMPortBaudRateConfigController
    {

        [AppResource("ModBusCOMPortBaudRateConfigService")]
        public IModBusCOMPortBaudRateConfigService BaudRateService;

        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            return BaudRateService.GetBaudRateList();
        }

        [AppUri("GetBaudRateByName")]
        public JToken GetBaudRateByName([AppParameter] String param)
        {
            return BaudRateService.GetBaudRateByName(param);
        }

    }

}
