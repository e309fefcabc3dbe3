/*
 * Serves the stop bit list and a single stop bit looked up by name by forwarding each request to
 * the injected service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/COM/StopBit")]
    public class COMStopBitConfigController
    {

        [AppResource("COMStopBitConfigService")]
        public ICOMStopBitConfigService StopBitService;

        /// <summary>
        /// The URI name here is GetStopBitList, while the method itself is named GetAllStopBit.
        /// </summary>
        [AppUri("GetStopBitList")]
        public JArray GetAllStopBit()
        {
            return StopBitService.GetStopBitList();
        }

        [AppUri("GetStopBitByName")]
        public JToken GetStopBitByName([AppParameter] String param)
        {
            return StopBitService.GetStopBitByName(param);
        }

    }

}
