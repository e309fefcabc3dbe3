/*
 * Publishes the selectable serial data-bit counts on the shared /Config/CI510/Modbus route. The
 * class name differs from its service's resource name, so the lookup key is what binds them.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/CI510/Modbus")]
    public class ModbusCOMDataBitController
    {

        [AppResource("ModbusDataBitConfigService")]
        public IModbusDataBitConfigService DataBitService;

        [AppUri("GetDataBitList")]
        public JArray GetDataBitList()
        {
            return this.DataBitService.GetDataBitList();
        }


    }
}
