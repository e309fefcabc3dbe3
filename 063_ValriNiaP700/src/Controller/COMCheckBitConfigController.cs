/*
 * Maps /COM/CheckBit requests to the injected check-bit service. GetCheckBitList returns the
 * options as a JSON array, and GetCheckBitByName forwards the name string and returns the
 * service's JSON result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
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
        public JToken GetCheckBitByName([AppParameter] string param)
        {
            return CheckBitService.GetCheckBitByName(param);
        }
    }
}
