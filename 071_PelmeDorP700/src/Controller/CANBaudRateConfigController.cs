/*
 * Answers two lookups, the baud rate list and one baud rate by name, by passing each request to
 * the injected service and returning its JSON result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/COM/CAN/BaudRate")]
    public class CANBaudRateConfigController
    {

        /// <summary>
        /// The service is injected under the name CANBaudRateConfigService but is typed with the
        /// COM baud rate interface.
        /// </summary>
        [AppResource("CANBaudRateConfigService")]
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
