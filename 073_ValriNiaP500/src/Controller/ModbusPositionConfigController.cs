/*
 * Publishes the list of position values built by the position service on the /Config/CI510/Modbus
 * route.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    /// <summary>
    /// Uses the named Name property form of the attribute; the route is the same one the other
    /// Modbus option controllers share.
    /// </summary>
    [AppController(Name = "/Config/CI510/Modbus")]
    public class ModbusPositionConfigController
    {

        [AppResource("ModbusPositionConfigService")]
        public IModbusPositionConfigService PositionService;


        [AppUri("GetPositionList")]
        public JArray GetPositionList()
        {

            return this.PositionService.GetPositionList();
        }
    }
}
