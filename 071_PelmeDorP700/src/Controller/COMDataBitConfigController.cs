/*
 * Serves the data bit list and a single data bit looked up by name. Each request goes to the
 * injected service, and its JSON result comes back unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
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
