/*
 * Maps /COM/CAN/BaudRate requests to the resource named CANBaudRateConfigService. The field uses
 * the same ICOMBaudRateConfigService type as the serial controller, so the registered name, not
 * the type, picks the instance. Both calls forward unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
{
    [AppController("/COM/CAN/BaudRate")]
    public class CANBaudRateConfigController
    {
        [AppResource("CANBaudRateConfigService")]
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
