/*
 * Maps /COM/BaudRate requests to the COMBaudRateConfigService resource. It shares the
 * ICOMBaudRateConfigService type with the CAN controller but is filled from a different registered
 * name. Both URIs forward their argument unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
{
    [AppController("/COM/BaudRate")]
    public class COMBaudRateConfigController
    {
        [AppResource("COMBaudRateConfigService")]
        public ICOMBaudRateConfigService BaudRateService;

        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            return BaudRateService.GetBaudRateList();
        }

        [AppUri("GetBaudRateByName")]
        public JToken GetBaudRateByName([AppParameter] string param)
        {
            return BaudRateService.GetBaudRateByName(param);
        }
    }
}
