/*
 * Publishes the selectable serial baud rates on the /Config/CI510/Modbus route, returning whatever
 * list the injected baud rate service builds.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/CI510/Modbus")]
    public class ModbusBaudRateConfigController
    {

        [AppResource("ModbusBaudRateConfigService")]
        public IModbusBaudRateConfigService BaudRateService;

        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            return this.BaudRateService.GetBaudRateList();
        }


    }
}
