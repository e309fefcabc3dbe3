/*
 * Routes requests under /COM/DataBit to the injected COMDataBitConfigService. One URI returns the
 * full data-bit list; the other passes a name parameter on and returns whatever the service gives
 * back for it.
 */
using Newtonsoft.Json.Linq;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/COM/DataBit")]
    public class COMDataBitConfigController
    {

        [AppResource("COMDataBitConfigService")]
        public ICOMDataBitConfigService DataBitService;

        [AppUri("GetDataBitList")]
        public JArray GetDataBitList()
        {
            return DataBitService.GetDataBitList();
        }

        [AppUri("GetDataBitByName")]
        public JToken GetDataBitByName([AppParameter] String param)
        {
            return DataBitService.GetDataBitByName(param);
        }
    }
}
