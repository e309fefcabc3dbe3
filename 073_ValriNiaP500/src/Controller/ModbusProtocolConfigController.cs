/*
 * Offers the Modbus protocol choices, either as the full list or as one entry found by its string
 * value. Both calls are delegated to the protocol service.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/CI510/Modbus")]
    public class ModbusProtocolConfigController
    {

        [AppResource("ModbusProtocolConfigService")]
        public IModbusProtocolConfigService ProtocolService;

        [AppUri("GetProtocolList")]
        public JArray GetProtocolList()
        {
            return this.ProtocolService.GetProtocolList();
        }

        /// <summary>
        /// The parameter is compared against each entry's Value as text. With the protocol service
        /// shown here, an unmatched value returns null.
        /// </summary>
        [AppUri("GetProtocolByValue")]
        public JToken GetProtocolByValue([AppParameter]string param)
        {
            return this.ProtocolService.GetProtocolByValue(param);
        }


    }
}
