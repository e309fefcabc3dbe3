/*
 * Maps /COM/StopBit requests to the stop-bit service. The URI GetStopBitList is served by the
 * method GetAllStopBit, so callers use the route name, not the method name. GetStopBitByName
 * forwards the name unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
{
    [AppController("/COM/StopBit")]
    public class COMStopBitConfigController
    {
        [AppResource("COMStopBitConfigService")]
        public ICOMStopBitConfigService StopBitService;

        [AppUri("GetStopBitList")]
        public JArray GetAllStopBit()
        {
            return StopBitService.GetStopBitList();
        }

        [AppUri("GetStopBitByName")]
        public JToken GetStopBitByName([AppParameter] string param)
        {
            return StopBitService.GetStopBitByName(param);
        }
    }
}
