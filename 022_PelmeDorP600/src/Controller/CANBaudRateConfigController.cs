/*
 * Routes requests under /COM/CAN/BaudRate to the resource named CANBaudRateConfigService, which
 * uses the same ICOMBaudRateConfigService interface as the plain COM controller. Both URIs return
 * whatever that service returns, either the whole list or the entry for a name, unchanged.
 */
using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.App.Local;
using PelmeDor.P600.Service;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P600.Controller
{
    [AppController("/COM/CAN/BaudRate")]
    public class CANBaudRateConfigController
    {

        [AppResource("CANBaudRateConfigService")]
        public ICOMBaudRateConfigService BaudRateService;

        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            return BaudRateService.GetBaudRateList();
        }

        [AppUri("GetBaudRateByName")]
        public JToken GetBaudRateByName([AppParameter]String param)
        {
            return BaudRateService.GetBaudRateByName(param);
        }

    }
}
