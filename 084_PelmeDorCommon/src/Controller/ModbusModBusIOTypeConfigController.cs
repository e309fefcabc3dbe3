/*
 * Looks up Modbus IO types by name or value under /Config/ModBus/Modbus; it mirrors the MCGSPro IO
 * type controller but calls its own service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ModBus/Modbus")]
    public class ModbusModBusIOTypeConfigController
    {
        [AppResource("ModbusModBusIOTypeConfigService")]
        public IModbusModBusIOTypeConfigService IOTypeService;

        [AppUri("GetIOTypeByName")]
        public JToken GetIOTypeByName([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeByName(param);
        }

        /// <summary>
        /// The value is a string here and is passed on without conversion.
        /// </summary>
        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}
