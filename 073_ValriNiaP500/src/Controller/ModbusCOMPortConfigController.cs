/*
 * Lists the selectable serial ports under its own /Config/CI510/Modbus/COM route, unlike the other
 * Modbus option controllers. It returns the port service's list unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/CI510/Modbus/COM")]
    public class ModbusCOMPortConfigController
    {

        [AppResource("ModbusCOMPortConfigService")]
        public IModbusCOMPortConfigService PortService;

        [AppUri("GetPortList")]
        public JArray GetPortList()
        {
            return this.PortService.GetPortList();
        }


    }
}
