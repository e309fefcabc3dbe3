/*
 * Looks up Modbus register types by name or by value through RegisterTypeService, sharing its
 * AppController path with the Modbus IO type controller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ModBus/Modbus")]
    public class ModbusModBusRegisterTypeConfigController
    {
        [AppResource("ModbusModBusRegisterTypeConfigService")]
        public IModbusModBusRegisterTypeConfigService RegisterTypeService;

        [AppUri("GetRegisterTypeByName")]
        public JToken GetRegisterTypeByName([AppParameter]string param)
        {
            return RegisterTypeService.GetRegisterTypeByName(param);
        }

        /// <summary>
        /// Value lookups take a string, so any numeric meaning is left to the service.
        /// </summary>
        [AppUri("GetRegisterTypeByValue")]
        public JToken GetRegisterTypeByValue([AppParameter]string param)
        {
            return RegisterTypeService.GetRegisterTypeByValue(param);
        }
    }
}
