/*
 * Routes requests under /COM/BaudRate to the COMBaudRateConfigService resource. GetBaudRateList
 * returns the service's full list, and GetBaudRateByName passes the name on and returns the
 * service's token as it comes back.
 */
using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.App.Local;
using PelmeDor.P600.Service;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P600.Controller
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
