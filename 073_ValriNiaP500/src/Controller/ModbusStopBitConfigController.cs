/*
 * Returns the stop bit options from the stop bit service. The attribute's URI name,
 * GetStopBitList, differs from the method name GetAllStopBit.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/CI510/Modbus")]
    public class ModbusStopBitConfigController
    {

        [AppResource("ModbusStopBitConfigService")]
        public IModbusStopBitConfigService StopBitService;

        [AppUri("GetStopBitList")]
        public JArray GetAllStopBit()
        {
            return this.StopBitService.GetStopBitList();
        }


    }
}
