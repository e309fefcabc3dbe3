/*
 * Publishes the parity (check bit) options on the /Config/CI510/Modbus route, returning the check
 * bit service's list as is.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/CI510/Modbus")]
    public class ModbusCheckBitConfigController
    {

        [AppResource("ModbusCheckBitConfigService")]
        public IModbusCheckBitConfigService CheckBitService;

        [AppUri("GetCheckBitList")]
        public JArray GetCheckBitList()
        {
            return this.CheckBitService.GetCheckBitList();
        }


    }
}
