/*
 * Maps /COM/DataBit requests to the injected data-bit service. GetDataBitList returns the options
 * as a JSON array, and GetDataBitByName forwards the name string and returns the service's JSON
 * result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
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
        public JToken GetDataBitByName([AppParameter] string param)
        {
            return DataBitService.GetDataBitByName(param);
        }
    }
}
