/*
 * Routes requests under /COM/CheckBit to the injected COMCheckBitConfigService. One URI returns
 * the full check-bit list; the other passes a name parameter on and returns the service's result
 * for it without change.
 */
using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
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
        public JToken GetCheckBitByName([AppParameter]String param)
        {
            return CheckBitService.GetCheckBitByName(param);
        }

    }
}
