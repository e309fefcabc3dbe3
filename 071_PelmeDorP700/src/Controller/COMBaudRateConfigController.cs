/*
 * Serves the COM baud rate list and a single baud rate looked up by name. Each request goes to the
 * injected service, and its JSON result comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/COM/BaudRate")]
    public class COMBaudRateConfigController
    {

        [AppResource("COMBaudRateConfigService")]
        public ICOMBaudRateConfigService BaudRateService;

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
