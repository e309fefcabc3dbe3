/*
 * Serves the check bit list and a single check bit looked up by name. Each request goes to the
 * injected service, and its JSON result comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/COM/CheckBit")]
    public class COMCheckBitConfigController
    {

        [AppResource("COMCheckBitConfigService")]
        public ICOMCheckBitConfigService CheckBitService;

        [AppUri("GetCheckBitList")]
        public JArray GetCheckBitList()
        {
            return CheckBitService.GetCheckBitList();
        }

        [AppUri("GetCheckBitByName")]
        public JToken GetCheckBitByName([AppParameter] String param)
        {
            return CheckBitService.GetCheckBitByName(param);
        }

    }

}
